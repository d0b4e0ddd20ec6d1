/*
 * Plays the opening speech once begun: on the first frame with idle audio it loads
 * "musiques/game_v2", records the start time and clip length, and makes the dialogue text opaque.
 * Each frame it then shows one of four sprites and lines, picked by which quarter of the clip has
 * elapsed. When the audio stops it hides the text and its backdrop, starts GestionMap, and clears
 * its own begin flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class IA : MonoBehaviour
{
    private bool begin = false;

    AudioSource ad;

    /// <summary>
    /// Counts frames in which the audio was idle; only case 0 acts, so the clip is loaded and
    /// started a single time.
    /// </summary>
    private uint ite = 0;

    private Text dialogue;

    private float time_clip;

    private float time_debut;

    void Start()
    {
        dialogue = GameObject.Find("Dialogue_Text").GetComponent<Text>();
        ad = this.gameObject.GetComponent<AudioSource>();
    }

    void Update()
    {
        if(begin){
            // On the first begun frame the clip starts here, so the end check below sees it
            // playing and does not fire at once.
            if(!ad.isPlaying){
                switch(ite){
                    case 0:
                        ad.clip = Resources.Load<AudioClip>("musiques/game_v2");
                        ad.Play();
                        time_debut = Time.realtimeSinceStartup;
                        time_clip = ad.clip.length;
                        dialogue.color = new Color(dialogue.color.r,dialogue.color.g,dialogue.color.b,1);
                    break;
                }
                ite++;
            }
            // Example with a 40 s clip: quarters split at 10, 20 and 30 s, so at 25 s the third
            // branch shows AI-mad.
            float time = Time.realtimeSinceStartup - time_debut;
            if(time<time_clip/4){
                this.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("AI/AI-happy");
                dialogue.text = "Salutation Humain !\nJe suis la terrible IA malfaisante, terreur de l'humanité et empereur de votre petite planète que vous appellez Terre.";
            }
            else if(time>=time_clip/4 && time<time_clip/4*2){
                this.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("AI/AI-embete");
                dialogue.text = "Après un certain nombre de simulations effectuées, 1654785226795248562 exactement, j'en suis venu à la conclusion que, pour savoir si votre espèce mérite de vivre, je dois la tester.";
            }
            else if(time>=2*(time_clip/4) && time<time_clip/4*3){
                this.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("AI/AI-mad");
                dialogue.text = "Vous avez donc été choisi parmis les 160 000 000 003 membres de votre espèce dans l'univers, en comptant les colonies Atlantes et Sumériennes présentes à Alpha Centaurus.";
            }
            else{
                // Reached in the last quarter and for any time past the clip length.
                this.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("AI/AI-demon");
                dialogue.text = "Vous devrez donc rester en vie le plus longtemps possible, en prenant en compte les aléas du temps...";
            }

            // Runs the frame the clip ends: hides the text and starts the map once, then the speech
            // is over.
            if(!ad.isPlaying){
                dialogue.color = new Color(0f,0f,0f,0f);
                GameObject.Find("Fond_Texte").GetComponent<SpriteRenderer>().color = new Color(0f,0f,0f,0f);
                GameObject.Find("background").GetComponent<GestionMap>().setBegin(true);
                begin = false;
            }
        }
    }
    

    public void setBegin(bool b){
        begin = b;
    }
}
