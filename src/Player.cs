/*
 * Turns arrow keys into a timed pose: from idle, Up plays "debout" and Down plays "couche", each
 * with its own BoxCollider2D offset and size so projectiles at different heights hit or miss.
 * After the pose time it returns to idle and the standing collider. vie holds life, lowered by
 * setDegat from Projectile and read by GestionMap for the score and game over.
 */
using UnityEngine;
using UnityEngine.UI;
public class Player : MonoBehaviour
{
    Vector2 pos_base;

    private float max = 2f;

    private float deplacement;

    private bool idle;

    private bool debout;

    private bool couche;

    private string old_state = "depart";

    public float vie = 100;

    private float time_anime;

    private SpriteRenderer sr;

    private Animator anim;

    private BoxCollider2D collider_box;

    void Start()
    {
        anim = this.gameObject.GetComponent<Animator>();
        deplacement = 1.5f;
        pos_base = new Vector2(0f, 0f);
        pos_base.x = this.gameObject.transform.position.x;
        pos_base.y = this.gameObject.transform.position.y;
        collider_box = this.gameObject.GetComponent<BoxCollider2D>();
        collider_box.offset = new Vector2(0f, -0.81f);
        collider_box.size = new Vector2(4.48f, 10.4f);
        idle = true;
        debout = couche = false;
        sr = this.gameObject.GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // Escape quits at any time, whatever the pose.
        if(Input.GetKeyDown(KeyCode.Escape)){
            Application.Quit();
        }  
        // Poses start only from idle, so key presses during a pose are ignored until the timer
        // returns the player to idle.
        if(idle && Input.GetKeyDown(KeyCode.UpArrow)){
            old_state = "debout";
            collider_box.offset = new Vector2(1.6f, 3f); 
            collider_box.size = new Vector2(5.79f, 9.31f);
            this.time_anime = Time.realtimeSinceStartup;
            anim.Play("debout");
            debout = true;
            idle = false;
        }
        else if(idle && Input.GetKeyDown(KeyCode.DownArrow)){
            old_state = "couche";
            collider_box.offset = new Vector2(-3.18f, -3.25f); 
            collider_box.size = new Vector2(10.89f, 5.59f);
            this.time_anime = Time.realtimeSinceStartup;
            anim.Play("couche");
            couche = true;
            idle = false;
        }
        if(debout){
            // Pose lengths use wall-clock time from time_anime: 1.3 s standing, 1 s lying.
            if(Time.realtimeSinceStartup - time_anime > 1.3f){
                debout = false;
                idle = true;
            }
        }
        else if(couche){
            if(Time.realtimeSinceStartup - time_anime > 1f){
                couche = false;
                idle = true;
            }
        }
        else{
            // Runs on every idle frame, replaying idle and restoring the collider values set in
            // Start.
            anim.Play("idle");
            old_state = "idle";
            collider_box.offset = new Vector2(0f, -0.81f);
            collider_box.size = new Vector2(4.48f, 10.4f); 
        }
    }
    
    /// <summary>
    /// Start position captured in Start; Projectile.setY uses its y.
    /// </summary>
    public Vector2 getBase(){
        return pos_base;
    }

    public void setDegat(float degat){
        vie = vie - degat;
    }
}
