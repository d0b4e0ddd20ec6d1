/*
 * Runs the dodge phase in FixedUpdate: every 100 or more frames it toggles the background between
 * two tints and, once started, spawns one projectile (two for type 2) by cloning the scene's
 * "Projectile" object. A hit flag set by setDegat keeps the background red for 200 frames and
 * pauses spawning. Each tick it rewrites the score with seconds since the first spawn and the
 * Player's life, and when life reaches zero it stops spawning and music and starts GameOver.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GestionMap : MonoBehaviour
{
    public List<Projectile> projectiles;

    int time_old;

    /// <summary>
    /// Frame number recorded by setDegat, used to time the red damage tint.
    /// </summary>
    int time_degat;

    private bool begin = false;

    private SpriteRenderer sr;

    private int cmpt;

    private bool degat;

    private Color c1;

    private Color c2;
    private Color c3;

    private Projectile last;

    private Text score_Text;

    private float time_debut;

    void Start()
    {
        score_Text = GameObject.Find("Score").GetComponent<Text>();
        score_Text.text = "Time : " + (int)Time.realtimeSinceStartup + "\nLife : " + GameObject.Find("Player").GetComponent<Player>().vie;
        c1 = new Color(1f,0f,0f);
        c2 = new Color(0.207f, 0.894f, 0.752f);
        c3 = new Color(0.235f, 0.576f, 1f);
        sr = this.gameObject.GetComponent<SpriteRenderer>();
        projectiles = new List<Projectile>();
        time_old = Time.frameCount;
    }

    void FixedUpdate()
    {
        if(degat){
            sr.color = c1;
            // The red tint holds until more than 200 frames have passed since the hit; the else-if
            // below is skipped meanwhile, so no projectiles spawn.
            if(Time.frameCount-time_degat>200){
                degat = false;
            }
        }
        else if(Time.frameCount-time_old>100){
            sr.color = (cmpt%2==0? c2: c3);
            time_old = Time.frameCount;
            if(begin){
                // time_debut stays zero until the first spawn tick, so the displayed clock starts
                // then rather than at scene load.
                if(time_debut == 0){
                    time_debut = Time.realtimeSinceStartup;
                }
                int rand = nb_rand(0,3);
                if(!this.gameObject.GetComponent<AudioSource>().isPlaying){
                    this.gameObject.GetComponent<AudioSource>().Play();                    
                }
                // Projectile.type is static and read in each clone's Start, so it must be set
                // before Instantiate; for type 2 both clones read the same value and Projectile
                // places them on opposite sides.
                Projectile.type = rand;
                last = Instantiate(GameObject.Find("Projectile").GetComponent<Projectile>());
                projectiles.Add(last);
                
                if(rand==2){
                    last = Instantiate(GameObject.Find("Projectile").GetComponent<Projectile>());
                    projectiles.Add(last);
                }
            }
            cmpt++;
        }
        if(time_debut != 0){
            score_Text.text = "Time : " + (int)(Time.realtimeSinceStartup -time_debut) + "\nLife : " + GameObject.Find("Player").GetComponent<Player>().vie;
        }
        else{
            score_Text.text = "Time : " + (int)time_debut + "\nLife : " + GameObject.Find("Player").GetComponent<Player>().vie;        
        }
        // This check runs every fixed step, so GameOver.setBegin(true) is called repeatedly once
        // life is at or below zero.
        if(GameObject.Find("Player").GetComponent<Player>().vie <= 0){
            begin = false;
            this.gameObject.GetComponent<AudioSource>().Stop();
            GameObject.Find("GameOver").GetComponent<GameOver>().setBegin(true);
        }
    }

    private int nb_rand(int min, int max){
        System.Random rand = new System.Random();
        return rand.Next(min,max);
    }

    public void setBegin(bool b){
        begin = b;
    }

    public void setDegat(bool degat){
        this.degat = degat;
        time_degat =Time.frameCount;
    }
}
