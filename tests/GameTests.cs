/*
 * Checks the scripts' behaviour by building Program's scenes and running the engine frame by frame
 * at 60 frames to a second of game time, so 120 frames are two seconds. Each test rebuilds its
 * scene with Program.Game or Program.FirstPlayer. Those clear the engine's static scene, so the
 * tests run one at a time. Run advances frames with no keys pressed. RunUntil stops when a
 * condition holds and fails past a bound. Shoot clones the projectile template the way the map
 * spawns shots.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene is shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// The alpha defaults to 1, and the struct's default Equals compares all four fields.
    /// </summary>
    static readonly Color Red = new Color(1f, 0f, 0f);

    /// <summary>
    /// Throws a NullReferenceException when no object has that name.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    // Runs frames until done, at most a given number.
    static void RunUntil(System.Func<bool> done, int most)
    {
        // The condition is checked before each frame, so no frame runs if it already holds. The
        // test fails once `most` frames have run without it holding.
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < most, "not done in time");
            Engine.Frame();
        }
    }

    // Spawns projectiles of a type as GestionMap does, and lets them start.
    static Projectile[] Shoot(int type, int count)
    {
        // A static field, so it has to be set before the frame in which the clones start.
        Projectile.type = type;
        // Each clone takes the template's position and is marked unstarted, so it gets its Start
        // in the next frame.
        Projectile[] shots = Enumerable.Range(0, count).Select(i => Object.Instantiate(Find<Projectile>("Projectile"))).ToArray();
        // This frame runs Start and then one move, so the positions read afterwards already
        // include that first step.
        Engine.Frame();
        return shots;
    }

    [Fact]
    public void SpeechShowsFourLinesInTurnThenHidesAndBeginsTheMap()
    {
        Program.Game();
        Text dialogue = Find<Text>("Dialogue_Text");
        string[] sprites = new string[4], lines = new string[4];
        for (int quarter = 0; quarter < 4; quarter++)
        {
            // Samples the speech at frames 60, 180, 300 and 420.
            Run(quarter == 0 ? 60 : 120);
            sprites[quarter] = Find<SpriteRenderer>("IA").sprite.name;
            lines[quarter] = dialogue.text;
            Assert.Equal(1f, dialogue.color.a);
        }
        Assert.Equal(new[] { "AI-happy", "AI-embete", "AI-mad", "AI-demon" }, sprites);
        Assert.Equal(4, lines.Distinct().Count());
        // By frame 482 the speech is hidden, and the map has no shots yet.
        Run(62);
        Assert.Equal(0f, dialogue.color.a);
        Assert.Equal(0f, Find<SpriteRenderer>("Fond_Texte").color.a);
        Assert.Empty(Find<GestionMap>("background").projectiles);
        RunUntil(() => Find<GestionMap>("background").projectiles.Count > 0, 101);
    }

    [Fact]
    public void MapAlternatesBluesThenSpawnsAndPlaysItsMusic()
    {
        Program.Game();
        SpriteRenderer background = Find<SpriteRenderer>("background");
        GestionMap map = Find<GestionMap>("background");
        Color[] ticks = new Color[4];
        // With this frame, the four samples fall at frames 102, 203, 304 and 405. The colour must
        // match every other sample.
        Engine.Frame();
        for (int tick = 0; tick < 4; tick++)
        {
            Run(101);
            ticks[tick] = background.color;
        }
        Assert.Equal(ticks[0], ticks[2]);
        Assert.Equal(ticks[1], ticks[3]);
        Assert.NotEqual(ticks[0], ticks[1]);
        Assert.Empty(map.projectiles);
        AudioSource music = Find<AudioSource>("background");
        RunUntil(() => map.projectiles.Count > 0, 200);
        Assert.True(music.isPlaying);
        // Every clone in the scene is in the map's list, and the list holds nothing else.
        Assert.Equal(Engine.Objects.Count(o => o.name == "Projectile(Clone)"), map.projectiles.Count);
        // The music has to stop and then start again, each within its bound.
        RunUntil(() => !music.isPlaying, 500);
        RunUntil(() => music.isPlaying, 2000);
    }

    [Fact]
    public void ScoreCountsSecondsFromTheFirstSpawn()
    {
        Program.Game();
        Run(300);
        Text score = Find<Text>("Score");
        Assert.Equal("Time : 0\nLife : 100", score.text);
        RunUntil(() => Find<GestionMap>("background").projectiles.Count > 0, 400);
        Assert.Equal("Time : 0\nLife : 100", score.text);
        // Sixty frames is one second, so the time moves from 0 to 1 after the first spawn.
        Run(60);
        Assert.Equal("Time : 1\nLife : 100", score.text);
    }

    [Fact]
    public void EscapeQuits()
    {
        Program.Game();
        // Starts the scripts first, so that Escape is handled in the next frame.
        Engine.Frame();
        Engine.Frame(KeyCode.Escape);
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void EachTypeStartsInItsPlaceAndMovesItsWayWhileTheTemplateStaysStill()
    {
        Program.Game();
        Engine.Frame();
        Transform template = GameObject.Find("Projectile").transform;
        Vector3 still = template.position;
        Assert.Equal(0f, template.GetComponent<SpriteRenderer>().color.a);
        // The player stands at (-6, -2), 6 wide and 12 high; the background is 32 wide and 18 high.
        // Shots start at x 18 or y 16 and have moved 0.2 left or down in their first frame.
        Vector3 high = Shoot(0, 1)[0].transform.position;
        // 18 less one 0.2 step is 17.8.
        Assert.Equal(17.8f, high.x, 3);
        Assert.Equal(1.5f, high.y, 3);
        Transform low = Shoot(1, 1)[0].transform;
        Assert.Equal(17.8f, low.position.x, 3);
        Assert.Equal(-7.2f, low.position.y, 3);
        Projectile[] pair = Shoot(2, 2);
        Assert.Equal(-3f, pair[0].transform.position.x, 3);
        Assert.Equal(-8.5f, pair[1].transform.position.x, 3);
        Assert.All(pair, shot => Assert.Equal(15.8f, shot.transform.position.y, 3));
        Run(10);
        // The low shot has now moved 11 frames: one in the pair's Shoot and ten in Run. That gives
        // 17.8 − 11 × 0.2 = 15.6, and the second shot of the pair falls 15.8 − 10 × 0.2 = 13.8.
        Assert.Equal(15.6f, low.position.x, 3);
        Assert.Equal(13.8f, pair[1].transform.position.y, 3);
        // The high and low shots hit the idle player; the pair falls either side of it onto the floor.
        RunUntil(() => !Engine.Objects.Contains(pair[1].gameObject), 200);
        Assert.DoesNotContain(pair[0].gameObject, Engine.Objects);
        // Two hits of ten each take 100 down to 80.
        Assert.Equal(80f, Find<Player>("Player").vie);
        // Moving the clones never moves the template.
        Assert.Equal(still, template.position);
    }

    [Theory]
    [InlineData(0, KeyCode.DownArrow, 100f)]
    [InlineData(0, null, 90f)]
    [InlineData(1, KeyCode.UpArrow, 100f)]
    [InlineData(1, null, 90f)]
    public void DodgeLetsTheShotPassWhereItHitsAnIdlePlayer(int type, KeyCode? key, float life)
    {
        Program.Game();
        Engine.Frame();
        Transform shot = Shoot(type, 1)[0].transform;
        // The shot reaches the player some 100 frames after it starts; the pose lasts 60 or 78.
        for (int frame = 0; frame < 300; frame++) Engine.Frame(frame == 80 && key.HasValue ? new[] { key.Value } : new KeyCode[0]);
        Assert.DoesNotContain(shot.gameObject, Engine.Objects);
        Assert.Equal(life, Find<Player>("Player").vie);
        // A hit destroys the shot at the player; a dodged shot goes on to the left wall.
        Assert.Equal(life == 100f, shot.position.x < -15f);
    }

    [Fact]
    public void KeyWhileNotIdleIsIgnoredUntilThePoseEnds()
    {
        Program.Game();
        Engine.Frame();
        Animator pose = Find<Animator>("Player");
        BoxCollider2D hitbox = Find<BoxCollider2D>("Player");
        // Up starts a pose, and Down in the very next frame comes while the player is not idle.
        Engine.Frame(KeyCode.UpArrow);
        Engine.Frame(KeyCode.DownArrow);
        // After 71 frames the pose and its raised hitbox still hold; ten frames later both are
        // back to idle.
        Run(70);
        Assert.Equal("debout", pose.state);
        Assert.Equal(3f, hitbox.offset.y);
        Run(10);
        Assert.Equal("idle", pose.state);
        Assert.Equal(-0.81f, hitbox.offset.y);
    }

    [Fact]
    public void HitCostsTenLifeAndPausesSpawnsWhileTheBackgroundIsRed()
    {
        Program.Game();
        Player player = Find<Player>("Player");
        GestionMap map = Find<GestionMap>("background");
        SpriteRenderer background = Find<SpriteRenderer>("background");
        // Allows up to 3000 frames for the first hit, which must cost exactly ten.
        RunUntil(() => player.vie < 100f, 3000);
        Assert.Equal(90f, player.vie);
        int spawned = map.projectiles.Count;
        // Moves one frame past the hit before watching the red background.
        Engine.Frame();
        RunUntil(() =>
        {
            // For as long as the background stays red, the number of spawned shots must not grow.
            if (!background.color.Equals(Red)) return true;
            Assert.Equal(spawned, map.projectiles.Count);
            return false;
        }, 1000);
        Assert.True(map.projectiles.Count > spawned);
    }

    [Fact]
    public void GameOverFadesInAndQuitsOnceLifeIsZero()
    {
        Program.Game();
        Player player = Find<Player>("Player");
        GestionMap map = Find<GestionMap>("background");
        RunUntil(() => player.vie <= 0f, 20000);
        Assert.Equal(0f, player.vie);
        int frame = Time.frameCount, spawned = map.projectiles.Count;
        RunUntil(() => Engine.HasQuit, 300);
        // The quit must come 200 to 202 frames after life reaches zero.
        Assert.InRange(Time.frameCount - frame, 200, 202);
        Assert.True(Find<Image>("GameOver").color.a >= 1f);
        Assert.True(Find<Text>("Text").color.a >= 1f);
        Assert.Equal("game_over", Find<AudioSource>("GameOver").clip.name);
        Assert.False(Find<AudioSource>("background").isPlaying);
        // Where the quit is not taken at once, as in the editor, no more shots come.
        Run(300);
        Assert.Equal(spawned, map.projectiles.Count);
    }

    [Fact]
    public void FirstPlayerRisesReturnsToItsBaseAndIgnoresKeysAwayFromIt()
    {
        Program.FirstPlayer();
        Transform player = GameObject.Find("Player").transform;
        // Placed away from the origin, the player keeps that place as its base.
        player.position = new Vector3(3f, -2f, 0f);
        // Start runs here and takes (3, -2) as the base.
        Engine.Frame();
        SpriteRenderer sprite = Find<SpriteRenderer>("Player");
        Engine.Frame(KeyCode.UpArrow);
        Assert.Equal(new Color(255f, 0f, 0f), sprite.color);
        Run(45);
        // After 45 frames the player is about 1.5 above its base of -2.
        Assert.InRange(player.position.y, -0.55f, -0.5f);
        Run(15);
        Assert.Equal("idle", Find<Animator>("Player").state);
        Engine.Frame(KeyCode.DownArrow);
        Assert.Equal(new Color(0f, 0f, 255f), sprite.color);
        // Down from the idle height moves the player toward its base but still leaves it above it.
        Assert.InRange(player.position.y, -1.5f, -0.6f);
        Run(60);
        // Sixty frames later the player is exactly back at its base.
        Assert.Equal(new Vector3(3f, -2f, 0f), player.position);
        Engine.Frame(KeyCode.DownArrow);
        // Down pressed at the base takes the player below it.
        Assert.True(player.position.y < -2f);
        Engine.Frame(KeyCode.Escape);
        Assert.True(Engine.HasQuit);
    }

    [Theory]
    [InlineData(0, 48f)]
    [InlineData(1, -52f)]
    [InlineData(2, 1.5f)]
    public void SetYMovesAShotFiftyAboveOrBelowThePlayersBase(int pos, float y)
    {
        Program.Game();
        Engine.Frame();
        Projectile shot = Find<Projectile>("Projectile");
        shot.setY(pos);
        // With the player's base at y -2, position 0 gives -2 + 50 = 48 and position 1 gives -2 −
        // 50 = -52. Position 2 gives 1.5, the height of the high shot.
        Assert.Equal(y, shot.transform.position.y, 3);
    }
}
