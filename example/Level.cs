using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Builds levels in code from the scripts, and does the engine's part for the host.</summary>
public static class Level
{
    static int count;
    /// <summary>
    /// Because Level has a static constructor, this runs on the first use of Level. Every caller
    /// shown does that outside a frame, so Bullet is a prefab that Player.Shoot copies.
    /// </summary>
    public static readonly GameObject Bullet = Thing("Bullet", 0, 0, false, "Bullet");

    static Level()
    {
        // Gravity scale 0 keeps the copies flying level.
        Bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        Bullet.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        Bullet.AddComponent<proiettile>();
    }

    public static string Load(System.Action build, string name = null)
    {
        // count rises before it is used, so the first unnamed level is Level1.
        name ??= "Level" + ++count;
        Engine.AddScene(name, build);
        SceneManager.LoadSceneAsync(name);
        // This frame builds the scene and sends Start, so the level is ready when Load returns.
        Engine.Frame();
        return name;
    }

    public static void Run(float seconds)
    {
        // Each frame adds 0.02 × Time.timeScale of game time; 0.1 s is about 5 frames.
        for (float t = 0; t < seconds; t += 0.02f) Engine.Frame();
    }

    public static Vector3 Screen(Vector2 point)
    {
        Camera c = Camera.main;
        // This is the inverse of Camera.ScreenToWorldPoint: 300 / orthographicSize pixels per unit
        // about the screen centre. At size 5 with the camera at the origin, world (2, 0) becomes
        // (520, 300).
        float pixels = 300 / c.orthographicSize;
        return new Vector3(400 + (point.x - c.transform.position.x) * pixels, 300 + (point.y - c.transform.position.y) * pixels, 0);
    }

    /// <summary>Presses a mouse button at one point and holds it at another.</summary>
    public static void Drag(Vector2 from, Vector2 to, int button = 0)
    {
        Input.mousePosition = Screen(from);
        Input.mouseButtons[button] = true;
        // This frame sees the press, so button 0 sends OnMouseDown at from before the pointer
        // moves.
        Engine.Frame();
        Input.mousePosition = Screen(to);
        Run(0.04f);
    }

    public static void Drop(int button = 0)
    {
        Input.mouseButtons[button] = false;
        Run(0.1f);
    }

    public static GameObject Thing(string name, float x, float y, bool trigger = true, string layer = "Default")
    {
        var thing = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
        thing.transform.position = new Vector3(x, y, 0);
        thing.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return thing;
    }

    /// <summary>The camera, the GameManager and the LevelManager that every level has.</summary>
    public static LevelManager Manager()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<HandlerCamera>();
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        game.audioMixer = game.gameObject.AddComponent<AudioSource>();
        game.sfxMixer = game.gameObject.AddComponent<AudioSource>();
        var level = new GameObject("LevelManager").AddComponent<LevelManager>();
        level.textButton = level.gameObject.AddComponent<TextMeshProUGUI>();
        level.textButton.text = ">";
        level.pauseViewValue = 5;
        level.playViewValue = 4;
        return level;
    }

    /// <summary>Every level's parts, a floor, and the player standing on it at x.</summary>
    public static Player Player(float x = 0)
    {
        Manager();
        // The floor spans x −20 to 40 with its top at y 0, where the 1 × 1 player at y 0.5 rests.
        Thing("Floor", 10, -0.5f, false).GetComponent<BoxCollider2D>().size = new Vector2(60, 1);
        GameObject body = Thing("Player", x, 0.5f, false, "Player");
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Animator>();
        Player player = body.AddComponent<Player>();
        player.speed = 2;
        player.jumpForce = 5;
        player.stopTime = 1;
        player.bullet = Bullet;
        player.bulletSpeed = 10;
        return player;
    }

    /// <summary>An Enemies1 or Enemies2 at x that stays there, its patrol points on itself.</summary>
    public static T Enemy<T>(float x) where T : MonoBehaviour, new()
    {
        GameObject body = Thing(typeof(T).Name, x, 0.5f);
        body.AddComponent<Animator>();
        body.AddComponent<SpriteRenderer>();
        // T is only known to be a MonoBehaviour, so the patrol fields go through dynamic; a type
        // without them fails at run time.
        dynamic enemy = body.AddComponent<T>();
        enemy.firstPosition = enemy.secondPosition = body.transform;
        return enemy;
    }

    /// <summary>An EndBug at x that loads levelName; the canvas shows and the loading animation hides.</summary>
    public static EndBug End(float x, string levelName, GameObject fireworks)
    {
        EndBug end = Thing("EndBug", x, 0.5f).AddComponent<EndBug>();
        end.fuochi = end.fuochi2 = fireworks;
        end.levelName = levelName;
        // This needs the camera to exist already, made by Manager or Player earlier in the
        // builder.
        end.cameraMain = Camera.main;
        end.canvas = new GameObject("Canvas");
        end.loadingAnimation = new GameObject("Loading");
        end.loadingAnimation.SetActive(false);
        return end;
    }
}
