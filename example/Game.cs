/*
 * The host's part of the game's scene: makes the prefabs, and registers scene 0, "Game", whose
 * build makes what the scene holds and sets the references that Unity's inspector would.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Prefabs read by the example and the tests; made before any scene loads, they are never in
    /// Engine.Objects, so GameObject.Find cannot reach them and Gone is true for them.
    /// </summary>
    public static GameObject capsule, meteor, hugeMeteor, timeSlower, timeFaster, heart, star;
    static GameObject coinCollected, explosion, plasma, yellow, purple, green;

    /// <summary>Makes the prefabs before any scene loads, so they stay out of it; once per run.</summary>
    public static void Setup()
    {
        // Setup runs before every test, so this guard keeps a second call from making the prefabs
        // again and from registering "Game" once more, at build index 1.
        if (capsule != null)
            return;
        capsule = Capsule();
        meteor = Make("Meteor", "Meteor");
        // The component points at its own prefab; Instantiate copies components member by member,
        // so a clone's field still names the prefab.
        meteor.AddComponent<Meteor>().meteor = meteor;
        hugeMeteor = Make("HugeMeteor", "Meteor");
        hugeMeteor.AddComponent<HugeMeteor>();
        timeSlower = Make("TimeSlower", "Time");
        timeFaster = Make("TimeFaster", "FastTime");
        heart = Make("Heart", "Heart");
        star = Make("Star", "Star");
        coinCollected = Effect("CoinEffect");
        explosion = Effect("Explosion");
        plasma = Effect("Plasma");
        yellow = Effect("YellowEffect");
        purple = Effect("PurpleEffect");
        green = Effect("GreenEffect");
        // Build runs only when LoadScene loads the scene, after the old scene's unkept objects are
        // dropped.
        SceneManager.AddScene("Game", Build);
    }

    /// <summary>
    /// Runs inside LoadScene, once the scene counts as loaded, so every object made here joins it;
    /// each load makes a fresh set, and references kept from an earlier load point at dropped
    /// objects.
    /// </summary>
    static void Build()
    {
        var player = Make("Cube", "Cube");
        player.transform.position = new Vector3(0f, 0.5f, 0f);
        player.AddComponent<Rigidbody>();
        player.AddComponent<Renderer>();
        var cylinder = new GameObject("Cylinder");
        cylinder.AddComponent<Renderer>();
        foreach (var source in new[] { "Background", "Coin", "Explode", "Coll", "Dest", "Slow", "Fast" })
            new GameObject(source).AddComponent<AudioSource>();
        var play = new GameObject("Play");
        play.AddComponent<Button>();
        var restart = new GameObject("Restart");
        restart.AddComponent<Button>().onClick.AddListener(restart.AddComponent<Restart>().RestartGame);

        var controller = player.AddComponent<PlayerController>();
        controller.capsule = capsule;
        controller.meteor = meteor;
        controller.coinCollected = coinCollected;
        controller.explosion = explosion;
        controller.plasma = plasma;
        controller.yellow = yellow;
        controller.purple = purple;
        controller.green = green;
        controller.countT = NewText("Score");
        controller.gameOver = NewText("GameOver");
        controller.high = NewText("Highscore");
        controller.coin = Clip("coin");
        controller.explosionAu = Clip("explosion");
        controller.shieldColl = Clip("shieldColl");
        controller.shieldDest = Clip("shieldDest");
        controller.slow = Clip("slow");
        controller.fast = Clip("fast");
        controller.coins = Clip("coins");
        controller.cylinder = cylinder;

        var camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0f, 10f, -8f);
        var follow = camera.AddComponent<CameraController>();
        follow.play = play;
        follow.player = player;
        follow.hMeteor = hugeMeteor;
        follow.timeSlower = timeSlower;
        follow.timeFaster = timeFaster;
        follow.heart = heart;
        follow.twoTimes = star;
        follow.bgmusic = Clip("bgmusic");

        // Both bullets are named "Bullet"; GameObject.Find returns the first active one in scene
        // order, the one made first.
        for (int i = 0; i < 2; i++)
        {
            var bullet = Make("Bullet", "Bullet");
            bullet.AddComponent<Rigidbody>();
            bullet.AddComponent<Bullet>().bullet = bullet;
        }
        Make("Walls", "Walls");
        Make("Floor", "Floor");
        // The scene's own capsule, the only active "Capsule" that Find can reach.
        Capsule().transform.position = new Vector3(2f, 0.38f, 2f);

        // Made through Make so that each also gets a Collider.
        var fire = Make("Fire", "Untagged");
        fire.AddComponent<ParticleSystem>();
        fire.AddComponent<ExtinguishableFire>();
        var hose = new GameObject("Hose");
        hose.AddComponent<ParticleSystem>();
        hose.AddComponent<ParticleCollision>();
        Make("Crate", "Untagged");
    }

    /// <summary>
    /// Transform comes first, from GameObject's constructor, then a Collider, which Engine.Touch
    /// hands to the other side of a contact.
    /// </summary>
    static GameObject Make(string name, string tag)
    {
        var made = new GameObject(name) { tag = tag };
        made.AddComponent<Collider>();
        return made;
    }

    static GameObject Capsule()
    {
        var made = Make("Capsule", "Capsule");
        made.AddComponent<RotateCapsule>();
        return made;
    }

    static GameObject Effect(string name)
    {
        var made = new GameObject(name);
        made.AddComponent<DecalDestroyer>();
        return made;
    }

    static Text NewText(string name) => new GameObject(name).AddComponent<Text>();

    static AudioClip Clip(string name) => new AudioClip { name = name };

    // What the host reads and does between frames, for the example and the tests alike.

    public static void Run(float seconds)
    {
        // Frames of 0.02 s, counted unscaled: Run(0.1f) plays five, at times 0, 0.02, 0.04, 0.06
        // and 0.08; the 0.001 margin keeps float drift from adding a sixth.
        for (float time = 0f; time < seconds - 0.001f; time += 0.02f)
            Engine.Frame();
    }

    public static string Label(string name) => GameObject.Find(name).GetComponent<Text>().text;

    public static string Material(string name) => GameObject.Find(name).GetComponent<Renderer>().material?.name;

    /// <summary>
    /// Only active objects with exactly this name count, so a hidden object, such as a collected
    /// capsule, does not.
    /// </summary>
    public static int Count(string name) => Engine.Objects.Count(gameObject => gameObject.activeSelf && gameObject.name == name);

    /// <summary>
    /// True once Destroy has taken the object out of the scene list; false for one that is only
    /// hidden.
    /// </summary>
    public static bool Gone(GameObject gameObject) => !Engine.Objects.Contains(gameObject);

    /// <summary>
    /// Every placed clone lands at (1, 0.5, 1) unrotated, whatever the prefab's own position.
    /// </summary>
    public static GameObject Place(GameObject prefab) => Object.Instantiate(prefab, new Vector3(1f, 0.5f, 1f), Quaternion.identity);

    public static readonly string[] spawns = { "HugeMeteor(Clone)", "TimeSlower(Clone)", "TimeFaster(Clone)", "Heart(Clone)", "Star(Clone)" };

    /// <summary>Plays frames, at most 200000, until each of the camera's spawns is in play; returns how many.</summary>
    public static int RunUntilAllSpawned()
    {
        int frames = 0;
        // The check comes before each frame, so none is played when all are present; the 200000
        // cap, 4000 s unscaled, ends the loop even if a spawn never appears.
        for (; frames < 200000 && spawns.Any(name => Count(name) == 0); frames++)
            Engine.Frame();
        return frames;
    }
}
