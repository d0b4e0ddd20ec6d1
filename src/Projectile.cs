/*
 * Each clone places itself in Start using the static type set by GestionMap. Types 0 and 1 enter
 * horizontally at an upper or lower height relative to the Player, and type 2 falls vertically at
 * one of two x positions. It then moves 0.2 per frame left or down. Hitting the Player damages it
 * and tints the background; hitting "background" destroys the shot. The static num counter numbers
 * instances in Start order.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    private GameObject back;

    private static int old_type = -1;

    public static int type = 0;

    private static int num = 0;

    private int numero;

    public bool vertical; 

    void Start()
    {
        float height_player = GameObject.Find("Player").GetComponent<SpriteRenderer>().bounds.size.y;
        float width_player = GameObject.Find("Player").GetComponent<SpriteRenderer>().bounds.size.x; 
        // numero is read before num++ at the end of Start, so the first instance to start gets 0.
        numero = num;
        back = GameObject.Find("background");
        float height_back = back.GetComponent<SpriteRenderer>().bounds.size.y;
        float width_back = back.GetComponent<SpriteRenderer>().bounds.size.x;
        float pos_x = GameObject.Find("Player").transform.position.x;
        float pos_y = GameObject.Find("Player").transform.position.y;
        vertical = false;
        switch(type){
            case 0: pos_y = pos_y + height_player/2 - 2.5f;break; //Etage Haut
            case 1: pos_y = pos_y - height_player/2 + 0.8f;break; //Etage Bas
            case 2: 
                vertical = true;
                // Two type-2 shots in a row, such as the pair GestionMap spawns, go to different
                // sides: the first at the player's right edge, the second at its left edge plus
                // 0.5.
                if(old_type == type){
                    pos_x = pos_x - width_player/2 + 0.5f;
                }
                else{
                    pos_x = pos_x + width_player/2;
                }
                break; //Entre 2
        }

        // old_type becomes 3 after the second shot of a pair, so the next type-2 pair starts on
        // the right again.
        old_type = (old_type == type && type==2)? 3: type;
        if(vertical){
            // Vertical shots start above the background by half its width; horizontal ones start
            // at the background's x plus its height.
            this.transform.position = new Vector3(back.transform.position.x + pos_x, back.transform.position.y + width_back/2, this.transform.position.z);
        }
        else{
            this.transform.position = new Vector3(back.transform.position.x + height_back, pos_y, this.transform.position.z);
        }

        // Numero 0 is the first instance, the scene template cloned by GestionMap; it stays
        // invisible and never moves or collides.
        if(numero == 0){
            this.gameObject.GetComponent<SpriteRenderer>().color = new Color(this.gameObject.GetComponent<SpriteRenderer>().color.r, this.gameObject.GetComponent<SpriteRenderer>().color.g, this.gameObject.GetComponent<SpriteRenderer>().color.b, 0f);
        }
        else{
            this.gameObject.GetComponent<SpriteRenderer>().color = new Color(this.gameObject.GetComponent<SpriteRenderer>().color.r, this.gameObject.GetComponent<SpriteRenderer>().color.g, this.gameObject.GetComponent<SpriteRenderer>().color.b, 1f);
        }
        num++;
    }

    void Update()
    {
        if(numero!=0){
            // The movement is a fixed amount per frame, not per second, so speed follows the frame
            // rate.
            float x = this.transform.position.x-0.2f;
            float y = this.transform.position.y-0.2f;
            if(vertical){
                this.transform.position = new Vector3(this.transform.position.x, y, this.transform.position.z);
            }
            else{
                this.transform.position = new Vector3(x, this.transform.position.y, this.transform.position.z);
            }
        }
    }

    public void setY(int pos){
        Vector2 pos_player = GameObject.Find("Player").GetComponent<Player>().getBase();
        switch(pos){
            // Position 0 puts the shot 50 above the player's base y and 1 puts it 50 below; any
            // other value leaves it unchanged.
            case 0: this.transform.position = new Vector3(this.transform.position.x, pos_player.y + 50, this.transform.position.z);break;
            case 1: this.transform.position = new Vector3(this.transform.position.x, pos_player.y - 50, this.transform.position.z);break;
        }
    }

    void OnCollisionEnter2D(Collision2D collision){
        if("background" == collision.gameObject.name  && numero != 0){
            Destroy(this.gameObject); 
        }
        // A hit on the Player tints the background red, takes 10 life and removes the shot.
        if("Player" == collision.gameObject.name  && numero != 0){ 
            back.GetComponent<GestionMap>().setDegat(true);
            collision.gameObject.GetComponent<Player>().setDegat(10f);
            Destroy(this.gameObject);
        }
    }
}
