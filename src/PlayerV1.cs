/*
 * Moves the object instead of swapping colliders: from idle, Up glides it toward base y plus 1.5
 * and Down toward base y minus 1.5, at 2 units per second. When the target is reached it returns
 * to idle, which glides it back to base y. Each state sets its own sprite tint, and setDegat
 * lowers life.
 */
using UnityEngine;
public class PlayerV1 : MonoBehaviour
{
    Vector2 pos_base;

    private float deplacement;

    private bool idle;

    private bool debout;

    private bool couche;

    public float vie = 100.0f;

    private SpriteRenderer sr;

    private Animator anim;

    void Start()
    {
        anim = this.gameObject.GetComponent<Animator>();
        deplacement = 1.5f;
        pos_base = new Vector2(0f, 0f);
        pos_base.x = this.gameObject.transform.position.x;
        pos_base.y = this.gameObject.transform.position.y;
        this.gameObject.GetComponent<Collider2D>();
        idle = true;
        debout = couche = false;
        sr = this.gameObject.GetComponent<SpriteRenderer>();
        sr.color = new Color(0f, 0f, 255f);
    }

    void Update()
    {
        // ecart is the step per frame: at 60 fps it is about 0.033, so the 1.5 rise takes about 45
        // frames.
        float ecart = Time.deltaTime * 2f; 
        if(Input.GetKeyDown(KeyCode.Escape)){
            Application.Quit();
        }  
        // A pose can start only when resting exactly at base y, which is after the return glide
        // has snapped back.
        if(idle && Input.GetKeyDown(KeyCode.UpArrow) && pos_base.y == this.transform.position.y){
            anim.Play("debout");
            debout = true;
            idle = false;
            Debug.Log("Up");
            sr.color = new Color(255f, 0f, 0f);
        }
        else if(idle && Input.GetKeyDown(KeyCode.DownArrow) && pos_base.y == this.transform.position.y){
            anim.Play("couche");
            couche = true;
            idle = false;
            Debug.Log("Down");
            sr.color = new Color(0f, 255f, 0f);
        }
        if(debout){
            // The step is taken only while it stays below the target; on the first frame it would
            // reach or pass it, the pose ends without moving.
            if(this.transform.position.y + ecart < pos_base.y + deplacement){
                this.transform.position = new Vector3(pos_base.x, this.transform.position.y + ecart, this.transform.position.z);
            }
            else{
                debout = false;
                idle = true;
            }
        }
        else if(couche){
            if(this.transform.position.y - ecart > pos_base.y - deplacement){
                this.transform.position = new Vector3(pos_base.x, this.transform.position.y - ecart, this.transform.position.z);
            }
            else{
                couche = false;
                idle = true;
            }
        }
        else{
            anim.Play("idle");
            sr.color = new Color(0f, 0f, 255f);
            float pos_y = this.transform.position.y;
            // Steps back while more than one step away, then snaps: e.g. 0.05 away with ecart
            // 0.033 moves to 0.017, then the next frame snaps to base y.
            if(Mathf.Abs(pos_base.y - pos_y) > ecart){
                pos_y = pos_y + (transform.position.y < pos_base.y ? ecart : -ecart);
            }
            else{
                pos_y = pos_base.y;
            }
            this.transform.position = new Vector3(pos_base.x, pos_y, this.transform.position.z);
        }
    }
    
    public Vector2 getBase(){
        return pos_base;
    }

    public void setDegat(float degat){
        vie = vie - degat;
    }
}
