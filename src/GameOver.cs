/*
 * Drives the end screen: after setBegin(true), each frame plays the game-over clip, raises the
 * alpha of this object's Image and the "Text" label together, and quits the application once the
 * Image is fully opaque.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    private bool begin;

    private AudioSource audio;

    private Text text;

    void Start()
    {
        audio = this.gameObject.GetComponent<AudioSource>();
        text = GameObject.Find("Text").GetComponent<Text>();
    }

    void Update()
    {
        if(begin){
            audio.clip = Resources.Load<AudioClip>("musiques/game_over");
            // The clip is restarted only when it is not already playing, so it loops until the
            // quit.
            if(!audio.isPlaying){
                audio.Play();
            }
            Color color = this.gameObject.GetComponent<Image>().color;
            if(color.a < 1.0f){
                // Adds 0.005 alpha per frame, so from zero the fade takes about 200 frames before
                // the quit branch runs.
                this.gameObject.GetComponent<Image>().color = new Color(color.r,color.g,color.b,color.a+0.005f);
                text.color = new Color(text.color.r,text.color.g,text.color.b,text.color.a+0.005f);
            }
            else{
                Application.Quit();
            }
        }
    }

    public void setBegin(bool b){
        begin = b;
    }
}
