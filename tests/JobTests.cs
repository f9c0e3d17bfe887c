/*
 * A test for each job, through the example's scene, then the rules the jobs rest on. The engine's
 * state is static, so the tests run one at a time, each in a freshly loaded scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so the constructor readies a fresh round before every
/// one.
/// </summary>
public class JobTests
{
    readonly GameObject player;

    public JobTests()
    {
        Game.Setup();
        // PlayerPrefs and Input are static and outlive a test, so the high score and the held
        // button are reset; LoadScene(0) then drops the earlier test's objects.
        PlayerPrefs.SetInt("highscore", 0);
        Input.held = false;
        SceneManager.LoadScene(0);
        // This frame runs each behaviour's Start before the test acts.
        Engine.Frame();
        player = GameObject.Find("Cube");
    }

    /// <summary>
    /// Captures what act writes to the console, where Debug.Log and AudioSource.Play send their
    /// lines, then puts the earlier writer back.
    /// </summary>
    static string Log(Action act)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        act();
        Console.SetOut(console);
        return log.ToString();
    }

    void Collect(int capsules)
    {
        // The first touch takes the scene's capsule; once it is hidden, later touches find the
        // active clone that replaced the last one taken.
        for (int i = 0; i < capsules; i++)
            Engine.Touch(player, GameObject.Find("Capsule") ?? GameObject.Find("Capsule(Clone)"));
    }

    [Fact]
    public void DragMovesThePlayerTowardThePointerAtSpeed()
    {
        Input.mousePosition = new Vector3(0f, 0f, 0f);
        Input.held = true;
        // One frame held at (0, 0) registers the press.
        Engine.Frame();
        Input.mousePosition = new Vector3(500f, 0f, 0f);
        Run(0.1f);
        Input.held = false;
        Run(0.1f);

        // Five frames move, the last as the button comes up: 5 x 0.02 s x 10 units a second.
        Assert.Equal(1f, player.transform.position.x, 3);
        Assert.Equal(0f, player.transform.position.z, 3);
        // 90 degrees of yaw faces +x, the direction of the drag.
        Assert.Equal(90f, player.transform.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void CollectingACapsuleScoresAndReplacesIt()
    {
        var capsule = GameObject.Find("Capsule");
        string log = Log(() => Engine.Touch(player, capsule));

        Assert.False(capsule.activeSelf);
        Assert.Equal(1, Count("Capsule(Clone)"));
        Assert.Equal(1, Count("CoinEffect(Clone)"));
        Assert.Equal("Score - 1", Label("Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("highscore", 0));
        Assert.Contains("Coin plays coin", log);
    }

    [Theory]
    [InlineData("Meteor")]
    [InlineData("Bullet")]
    public void AHitSpendsAShieldThenEndsTheGame(string tag)
    {
        // The same object hits twice: first against the shield, then with none left.
        var hit = tag == "Meteor" ? Place(meteor) : GameObject.Find("Bullet");
        // Two points, so the high score shown at the end is 2.
        Collect(2);
        Engine.Touch(player, Place(heart));
        string log = Log(() => Engine.Touch(player, hit));

        Assert.True(player.activeSelf);
        Assert.Equal("Normal", Material("Cube"));
        Assert.Contains("Dest plays shieldDest", log);
        // One plasma effect from taking the heart, as the Heart row of APowerUpTakesEffect
        // expects, and one from spending the shield.
        Assert.Equal(2, Count("Plasma(Clone)"));

        log = Log(() => Engine.Touch(player, hit));
        Assert.False(player.activeSelf);
        Assert.Equal("Game Over", Label("GameOver"));
        Assert.Equal("Highscore - 2", Label("Highscore"));
        Assert.Contains("Explode plays explosion", log);
        Assert.Equal(1, Count("Explosion(Clone)"));
    }

    /// <summary>
    /// Each row: the tag, the log line, the time scale after, the object whose material changes,
    /// that material, and the effect made.
    /// </summary>
    [Theory]
    [InlineData("Time", "Slow plays slow", 0.7f, "Cylinder", "Yellow", "YellowEffect(Clone)")]
    [InlineData("FastTime", "Fast plays fast", 1.3f, "Cylinder", "Purple", "PurpleEffect(Clone)")]
    [InlineData("Heart", "Coll plays shieldColl", 1f, "Cube", "Shield", "Plasma(Clone)")]
    [InlineData("Star", "Coin plays coins", 1f, "Cylinder", "Double", "GreenEffect(Clone)")]
    public void APowerUpTakesEffect(string tag, string sound, float timeScale, string swapped, string material, string effect)
    {
        // First throws if no prefab has the tag.
        var prefab = new[] { timeSlower, timeFaster, heart, star }.First(made => made.CompareTag(tag));
        var powerUp = Place(prefab);
        string log = Log(() => Engine.Touch(player, powerUp));

        Assert.False(powerUp.activeSelf);
        Assert.Contains(sound, log);
        Assert.Equal(timeScale, Time.timeScale);
        Assert.Equal(material, Material(swapped));
        Assert.Equal(1, Count(effect));
    }

    [Fact]
    public void TheCameraKeepsItsOffsetFromThePlayer()
    {
        var camera = GameObject.Find("Main Camera").transform;
        var offset = camera.position - player.transform.position;
        player.transform.position = new Vector3(3f, 0.5f, -2f);
        Engine.Frame();

        // Compared as text, so the positions need agree only to the two decimals of the Vector3
        // stub's format.
        Assert.Equal((player.transform.position + offset).ToString(), camera.position.ToString());
    }

    [Fact]
    public void TheMusicStartsOncePerRun()
    {
        // As at the start of a run, before any scene has played the music.
        typeof(CameraController).GetField("soundStart", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // Two loads, each with a frame; the line must appear once, so the second load does not
        // start the music again.
        string log = Log(() =>
        {
            SceneManager.LoadScene(0);
            Engine.Frame();
            SceneManager.LoadScene(0);
            Engine.Frame();
        });

        Assert.Single(log.Split('\n'), line => line.Trim() == "Background plays bgmusic");
    }

    [Fact]
    public void TheCameraSpawnsHugeMeteorsAndPowerUps()
    {
        RunUntilAllSpawned();

        Assert.All(spawns, name => Assert.NotEqual(0, Count(name)));
        Assert.InRange(GameObject.Find("HugeMeteor(Clone)").transform.position.y, 20f, 24f);
        Assert.Equal(0.5f, GameObject.Find("TimeSlower(Clone)").transform.position.y);
        Assert.Equal(0.7f, GameObject.Find("Star(Clone)").transform.position.y);
    }

    [Fact]
    public void AfterDeathTheRestartButtonStartsAFreshRound()
    {
        // Three points for the high score, then a placed meteor with no shield ends the round.
        Collect(3);
        Engine.Touch(player, Place(meteor));
        // Five frames, in which a Play(Clone) appears.
        Run(0.1f);
        Assert.Equal(1, Count("Play(Clone)"));
        // Find matches the exact name, so this clicks the Play object from Build, not its clone.
        GameObject.Find("Play").GetComponent<Button>().onClick.Invoke();
        Engine.Frame();

        Assert.NotSame(player, GameObject.Find("Cube"));
        Assert.Equal("Score - 0", Label("Score"));
        Assert.Equal(3, PlayerPrefs.GetInt("highscore", 0));
    }

    [Fact]
    public void RestartGameReloadsTheActiveScene()
    {
        // No frame is played: LoadScene runs Build inside the click, so the new scene exists on
        // return.
        GameObject.Find("Restart").GetComponent<Button>().onClick.Invoke();

        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.NotSame(player, GameObject.Find("Cube"));
    }

    [Fact]
    public void ABulletMovesLevelAndGoesBackToItsStart()
    {
        var bullet = GameObject.Find("Bullet");
        // The touch with the walls first puts the bullet at its start, so travel is measured from
        // there.
        Engine.Touch(bullet, GameObject.Find("Walls"));
        var start = bullet.transform.position;
        Run(1f);
        var travelled = bullet.transform.position - start;
        // Touching the player sends the bullet back to the same start.
        Engine.Touch(bullet, player);

        Assert.Equal(0f, travelled.y);
        Assert.InRange(MathF.Sqrt(travelled.x * travelled.x + travelled.z * travelled.z), 3.99f, 6.01f);
        Assert.Equal(start.ToString(), bullet.transform.position.ToString());
    }

    /// <summary>True when a meteor falling through the four power-ups onto the floor leaves none of them.</summary>
    static bool LandsAfterRemovingPowerUps(GameObject prefab)
    {
        // Meteor and power-ups all sit at (1, 0.5, 1); only the contacts that Touch sends decide
        // the outcome.
        var falling = Place(prefab);
        var powerUps = new[] { timeSlower, timeFaster, heart, star }.Select(Place).ToList();
        powerUps.ForEach(powerUp => Engine.Touch(falling, powerUp));
        Engine.Touch(falling, GameObject.Find("Floor"));
        // Gone is false for anything only hidden, so each must be taken out of the scene.
        return powerUps.Append(falling).All(Gone);
    }

    [Fact]
    public void AMeteorRemovesPowerUpsAndRespawnsOnTheFloor()
    {
        Assert.True(LandsAfterRemovingPowerUps(meteor));
        // The landed meteor is gone, so the clone found is the one dropped in its place.
        Assert.InRange(GameObject.Find("Meteor(Clone)").transform.position.y, 4f, 7f);
    }

    [Fact]
    public void AHugeMeteorRemovesPowerUpsAndItselfOnTheFloor()
    {
        Assert.True(LandsAfterRemovingPowerUps(hugeMeteor));
        Assert.Equal(0, Count("HugeMeteor(Clone)"));
    }

    [Fact]
    public void TheCapsuleSpins()
    {
        var spin = GameObject.Find("Capsule").transform;
        var before = spin.rotation.eulerAngles;
        // 50 frames; the turn is compared as two-decimal text.
        Run(1f);

        Assert.Equal(new Vector3(15f, 30f, 45f).ToString(), (spin.rotation.eulerAngles - before).ToString());
    }

    [Fact]
    public void AnEffectIsRemovedAfterItsLifeTime()
    {
        Collect(1);
        // After 245 frames, 4.9 s, the coin effect is still there; after 255, 5.1 s, it is gone,
        // so its lifetime lies between.
        Run(4.9f);
        Assert.Equal(1, Count("CoinEffect(Clone)"));
        Run(0.2f);
        Assert.Equal(0, Count("CoinEffect(Clone)"));
    }

    [Fact]
    public void TheHosePutsOutTheFireAndLeavesOthersAlone()
    {
        var fire = GameObject.Find("Fire").GetComponent<ParticleSystem>();
        var hose = GameObject.Find("Hose").GetComponent<ParticleSystem>();
        Engine.Spray(hose, GameObject.Find("Crate"));
        Assert.True(fire.isPlaying);
        Engine.Spray(hose, fire.gameObject);
        Assert.False(fire.isPlaying);
    }

    [Fact]
    public void DoubleScoreLastsFiveSeconds()
    {
        Engine.Touch(player, Place(star));
        // Under double score one capsule gives 2 points.
        Collect(1);
        Assert.Equal("Score - 2", Label("Score"));
        Run(4.9f);
        Assert.Equal("Double", Material("Cylinder"));
        Run(0.2f);
        Assert.Equal("Cylinder", Material("Cylinder"));
        // At 5.1 s double score is over, so one capsule adds 1.
        Collect(1);
        Assert.Equal("Score - 3", Label("Score"));
    }

    [Fact]
    public void EachTenthPointDropsAMeteor()
    {
        Collect(9);
        Assert.Equal(0, Count("Meteor(Clone)"));
        Collect(1);
        Assert.Equal(1, Count("Meteor(Clone)"));
    }

    [Fact]
    public void SlowTimeRunsOutAfterThreeSecondsOfGameTime()
    {
        Engine.Touch(player, Place(timeSlower));
        // At 0.7 scale, 3 s of game time take 4.29 s of frames.
        Run(4.2f);
        // 210 frames at 0.7: 210 x 0.02 x 0.7 = 2.94 s of game time, still slow; 220 frames make
        // 3.08 s.
        Assert.Equal(0.7f, Time.timeScale);
        Run(0.2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Cylinder", Material("Cylinder"));
    }
}
