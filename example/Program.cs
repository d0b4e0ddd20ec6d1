/*
 * Builds one of two scenes and then runs its frames in the terminal. Passing "PlayerV1" as the
 * first argument picks the lone first player; any other argument, or none, builds the full game.
 * Each pass of the loop does four things in order: it reads the arrow and Escape keys, gives them
 * to Engine.Frame, prints whatever has changed, and sleeps so that frame n ends no sooner than n
 * sixtieths of a second after start. Show keeps the last printed text for each label in shown. The
 * scripts, ShowGame and the tests look objects up by the names given here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// The host's part that a Unity scene would play: lays out the scene, then runs its frames in the terminal.
public static class Program
{
    /// <summary>
    /// The last text printed for each label. It is never emptied, which is fine because a run
    /// builds only one scene.
    /// </summary>
    static readonly Dictionary<string, string> shown = new Dictionary<string, string>();

    // The game's scene, with the objects and names that the scripts look up.
    public static void Game()
    {
        // Clear empties the scene, sets the frame count back to zero and restores the scripts'
        // static fields. This is what lets the tests rebuild the game once per test.
        Engine.Clear();
        GameObject background = new GameObject("background");
        // The size is set directly on bounds. If the background is centred on the origin, 32 by 18
        // puts its edges at x ±16 and y ±9.
        background.AddComponent<SpriteRenderer>().bounds.size = new Vector3(32f, 18f, 0f);
        // If Resources/musiques/game_v2.wav is not beside the build, this clip is null, Play does
        // nothing and isPlaying stays false.
        background.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("musiques/game_v2");
        background.AddComponent<GestionMap>();
        // With a 2 wide collider at x -17, this wall covers x -18 to -16, just past the left edge
        // at -16; the floor below covers y -11 to -9.
        Wall(background, new Vector2(-17f, 0f), new Vector2(2f, 18f));
        Wall(background, new Vector2(0f, -10f), new Vector2(32f, 2f));
        GameObject player = new GameObject("Player");
        player.transform.position = new Vector3(-6f, -2f, 0f);
        player.AddComponent<SpriteRenderer>().bounds.size = new Vector3(6f, 12f, 0f);
        player.AddComponent<Animator>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<Player>();
        // The template that shots are cloned from. ShowGame subtracts it from the projectile
        // count.
        GameObject projectile = new GameObject("Projectile");
        projectile.AddComponent<SpriteRenderer>();
        // A 0.4 square, smaller than a collider's default 1 by 1.
        projectile.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
        projectile.AddComponent<Projectile>();
        GameObject ia = new GameObject("IA");
        ia.AddComponent<SpriteRenderer>();
        ia.AddComponent<AudioSource>();
        new GameObject("Dialogue_Text").AddComponent<Text>();
        new GameObject("Fond_Texte").AddComponent<SpriteRenderer>();
        new GameObject("Score").AddComponent<Text>();
        GameObject gameOver = new GameObject("GameOver");
        // The screen starts fully transparent, and ShowGame prints GAME OVER only once its alpha
        // rises above zero.
        gameOver.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
        gameOver.AddComponent<AudioSource>();
        gameOver.AddComponent<GameOver>();
        Text text = new GameObject("Text").AddComponent<Text>();
        text.text = "GAME OVER";
        text.color = new Color(1f, 1f, 1f, 0f);
        // The scene's event that starts the speech.
        ia.AddComponent<IA>().setBegin(true);
    }

    // A wall of the background, beyond the edge that a projectile leaves by.
    static void Wall(GameObject background, Vector2 offset, Vector2 size)
    {
        // Each call adds one more collider to the background itself. Engine.Collide counts any
        // overlap between two objects' colliders as a single touch, so a hit on either wall
        // reports the background.
        BoxCollider2D wall = background.AddComponent<BoxCollider2D>();
        wall.offset = offset;
        wall.size = size;
    }

    // The first version of the player, alone at the origin.
    public static void FirstPlayer()
    {
        Engine.Clear();
        GameObject player = new GameObject("Player");
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<PlayerV1>();
    }

    public static void Main(string[] args)
    {
        bool first = args.Length > 0 && args[0] == "PlayerV1";
        if (first) FirstPlayer(); else Game();
        Stopwatch clock = Stopwatch.StartNew();
        // Only Application.Quit, called from a script, ends this loop.
        while (!Engine.HasQuit)
        {
            // Every key pressed since the last frame goes into this one frame.
            Engine.Frame(Keys());
            if (first) ShowFirstPlayer(); else ShowGame();
            // At frame 30 the target is 30 × 1000 / 60 = 500 ms, so with 480 ms gone it sleeps 20.
            // Math.Max(0, …) means a late frame gets no sleep, and the frames after it catch up.
            Thread.Sleep((int)Math.Max(0, Time.frameCount * 1000L / 60 - clock.ElapsedMilliseconds));
        }
        Console.WriteLine("Quit");
    }

    // The keys pressed in the terminal since the last frame; none when input is not a terminal.
    static KeyCode[] Keys()
    {
        List<KeyCode> keys = new List<KeyCode>();
        // Console.KeyAvailable throws when input is redirected, so that test has to come first.
        while (!Console.IsInputRedirected && Console.KeyAvailable)
        {
            // Passing true keeps the key from being echoed. Keys that are not listed are dropped.
            switch (Console.ReadKey(true).Key)
            {
                case ConsoleKey.UpArrow: keys.Add(KeyCode.UpArrow); break;
                case ConsoleKey.DownArrow: keys.Add(KeyCode.DownArrow); break;
                case ConsoleKey.Escape: keys.Add(KeyCode.Escape); break;
            }
        }
        return keys.ToArray();
    }

    // Prints a line each time what is shown changes.
    static void Show(string what, string value)
    {
        // Prints a label the first time it is seen and again whenever its text differs from the
        // last one printed.
        if (shown.TryGetValue(what, out string old) && old == value) return;
        shown[what] = value;
        Console.WriteLine(what + ": " + value);
    }

    static void ShowGame()
    {
        Text dialogue = GameObject.Find("Dialogue_Text").GetComponent<Text>();
        // The speech counts as shown while the dialogue text's alpha is above zero; line breaks
        // are flattened to spaces.
        Show("AI", dialogue.color.a > 0 ? GameObject.Find("IA").GetComponent<SpriteRenderer>().sprite.name + ": " + dialogue.text.Replace("\n", " ") : "silent");
        Show("Score", GameObject.Find("Score").GetComponent<Text>().text.Replace("\n", ", "));
        Show("Pose", GameObject.Find("Player").GetComponent<Animator>().state);
        Show("Background", GameObject.Find("background").GetComponent<SpriteRenderer>().color.ToString());
        // One is subtracted for the template, which also carries Projectile.
        Show("Projectiles", (Engine.Objects.Count(o => o.GetComponent<Projectile>() != null) - 1).ToString());
        float fade = GameObject.Find("GameOver").GetComponent<Image>().color.a;
        // Rounding to one decimal prints the fade only as it crosses each tenth.
        if (fade > 0) Show("GAME OVER", "alpha " + fade.ToString("0.0"));
    }

    static void ShowFirstPlayer()
    {
        GameObject player = GameObject.Find("Player");
        Show("Pose", player.GetComponent<Animator>().state);
        Show("Height", player.transform.position.y.ToString("0.0"));
        Show("Colour", player.GetComponent<SpriteRenderer>().color.ToString());
    }
}
