// The host's part, which Unity's scene files and player would do: builds the game's scenes from
// the real scripts, feeds them keys from standard input and prints what the screen shows as text.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Example
{
    /// <summary>
    /// Each stepped frame is 20 ms of game time, so "wait 1" runs 50 steps and "wait 0.5" runs 25.
    /// </summary>
    public const float Frame = 0.02f;

    /// <summary>
    /// These four are set only by BuildGame and read by Screen, so they are valid once a Game scene
    /// has been built, and each new Game build replaces them.
    /// </summary>
    static TMP_Text healthText;
    static TMP_Text dashText;
    static TMP_Text ultimateText;
    static GameObject pausePanel;

    /// <summary>
    /// Prints the Menu screen first, then answers each input line with one output line, and stops
    /// when Application.Quit sets Engine.quit or standard input ends.
    /// </summary>
    public static void Main()
    {
        Register();
        Engine.Load("Menu");
        Console.WriteLine(Screen());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    // The project's layer names and its scenes, each under the name that SceneManager loads.
    public static void Register()
    {
        Engine.layers[0] = "Default";
        Engine.layers[8] = "EnemyLayer";
        // Menu and Controls build the same Canvas with MainMenu; only Engine.scene tells them
        // apart, and that name is what Screen prints.
        Engine.scenes["Menu"] = () => Make("Canvas").AddComponent<MainMenu>();
        Engine.scenes["Controls"] = () => Make("Canvas").AddComponent<MainMenu>();
        Engine.scenes["Game"] = BuildGame;
        Engine.scenes["GameOver"] = () => Make("Canvas").AddComponent<GameOverManager>().daysSurvivedText = Make("DaysSurvivedText").AddComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// Prefabs are made inactive, so their scripts get no Start or Update; spawners and
    /// SniperScript copy them with Instantiate. Set looks up private fields by name, so renaming
    /// such a field in a script breaks this build with a NullReferenceException from SetValue.
    /// </summary>
    static void BuildGame()
    {
        // Register put EnemyLayer at index 8, so this is 8 and the masks built from it are 1 << 8
        // = 256.
        int enemyLayer = LayerMask.NameToLayer("EnemyLayer");
        // The ground is 60 wide and 1 high, centred at y -0.5, so its top is at y 0; the 2-high
        // player centred at y 1 starts with its bottom on that top.
        BoxCollider2D ground = Box(Make("Ground", 0f, -0.5f, "Ground"), 60f, 1f);

        GameObject player = Make("Player", 0f, 1f, "Player");
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        body.mass = 4.5f;
        Box(player, 1f, 2f);
        PlayerScript playerScript = player.AddComponent<PlayerScript>();
        GameObject effect = Prefab("UltimateEffect", "Untagged", 0);
        effect.AddComponent<ParticleSystem>().main.duration = 3f;
        Set(playerScript, "rb", body);
        Set(playerScript, "tr", player.AddComponent<TrailRenderer>());
        Set(playerScript, "dashCooldownText", dashText = Text("DashText", "Dash: Ready"));
        Set(playerScript, "ultimateCooldownText", ultimateText = Text("UltimateText", "R: Ready"));
        Set(playerScript, "particleSystemPrefab", effect);
        // With the 256 mask, the attack's box query only returns colliders whose object is on
        // EnemyLayer, such as boxers, snipers and bullets.
        player.AddComponent<PlayerAttack>().enemyLayer = 1 << enemyLayer;
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        GameObject fill = Make("Fill");
        health.healthBarSlider = Make("HealthBar").AddComponent<Slider>();
        health.healthBarSlider.fillRect = fill.AddComponent<RectTransform>();
        health.fillImage = fill.AddComponent<Image>();
        health.healthText = healthText = Text("HealthText", "");
        player.AddComponent<PlayerAFKScript>();

        CameraFollow camera = Make("Main Camera").AddComponent<CameraFollow>();
        camera.transform.position.z = -10f;
        camera.target = player.transform;
        camera.minX = -20f;
        camera.maxX = 20f;

        WorldTime worldTime = Make("WorldTime").AddComponent<WorldTime>();
        pausePanel = Make("PauseMenuPanel");
        pausePanel.SetActive(false);
        Make("PauseMenu").AddComponent<PauseMenu>().pauseMenuUI = pausePanel;

        // The boxer has a Rigidbody2D, so it falls, lands on the ground and gets contact messages;
        // the sniper made below has none and stays where it is placed.
        GameObject boxer = Prefab("Boxer", "Enemy", enemyLayer);
        boxer.AddComponent<BoxerScript>();
        boxer.AddComponent<PBEHealth>();
        boxer.AddComponent<EnemyCol>();
        Box(boxer, 1f, 1f);
        boxer.AddComponent<Rigidbody2D>();

        GameObject bomber = Prefab("Bomber", "Bomber", 0);
        bomber.AddComponent<BomberScript>();
        // The bomber is a trigger without a body on layer 0, so it only gets a contact message
        // when the other collider has a body, such as the player.
        Box(bomber, 1f, 1f).isTrigger = true;

        GameObject bullet = Prefab("Bullet", "Bullet", enemyLayer);
        bullet.AddComponent<Bullet>();
        bullet.AddComponent<BulletHealth>();
        Box(bullet, 0.3f, 0.3f).isTrigger = true;
        // With gravityScale 0 the bullet keeps whatever velocity its scripts give it and never
        // falls.
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0f;

        GameObject sniper = Prefab("Sniper", "Enemy", enemyLayer);
        sniper.AddComponent<SniperScript>().bulletPrefab = bullet;
        sniper.AddComponent<PBEHealth>();
        Box(sniper, 1f, 1f);

        // Boxers spawn from day 1 and bombers from day 2; snipers below start on day 3.
        foreach ((GameObject prefab, int startDay) in new[] { (boxer, 1), (bomber, 2) })
        {
            EnemySpawnerScript spawner = Make(prefab.name + "Spawner").AddComponent<EnemySpawnerScript>();
            spawner.enemyPrefab = prefab;
            spawner.startDay = startDay;
            spawner.groundCollider = ground;
            spawner.playerTransform = player.transform;
            spawner.worldTime = worldTime;
        }
        SniperSpawnerScript snipers = Make("SniperSpawner").AddComponent<SniperSpawnerScript>();
        snipers.sniperPrefab = sniper;
        snipers.startDay = 3;
        snipers.groundCollider = ground;
        snipers.playerTransform = player.transform;
        snipers.worldTime = worldTime;
    }

    /// <summary>
    /// The GameObject constructor adds every object to Engine.objects, so whatever is made here
    /// belongs to the current scene and the next Load destroys it.
    /// </summary>
    static GameObject Make(string name, float x = 0f, float y = 0f, string tag = "Untagged")
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, 0f);
        return o;
    }

    // A prefab is kept inactive; Instantiate makes active copies of it.
    static GameObject Prefab(string name, string tag, int layer)
    {
        GameObject o = Make(name, 0f, 0f, tag);
        o.layer = layer;
        o.SetActive(false);
        return o;
    }

    static BoxCollider2D Box(GameObject o, float width, float height)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static TMP_Text Text(string name, string text)
    {
        TMP_Text label = Make(name).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    // As the Inspector sets a private [SerializeField] field.
    static void Set(object script, string field, object value)
    {
        // GetField gives null for a name the script's own type does not declare (private fields of
        // a base class are not found), and SetValue on that null throws.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    // Runs one command and returns the line that the screen then shows.
    public static string Run(string command)
    {
        // An argument is taken only when there are exactly two words, so "wait 1 2" or an empty
        // line fall through to the unknown-command answer.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        string arg = words.Length == 2 ? words[1] : null;
        if (verb == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Math.Round rounds halves to even, so "wait 0.01" (0.5 frames) runs no frame and a
            // negative wait runs none; the loop also stops at once when a frame quits.
            for (int i = 0; i < Math.Round(seconds / Frame) && !Engine.quit; i++)
            {
                Engine.Step(Frame);
            }
        }
        else if (verb == "axis" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
        {
            // The axis stays until the next axis command, as if the stick were held.
            Engine.axis = Mathf.Clamp(x, -1f, 1f);
        }
        else if (verb == "key" && Enum.TryParse(arg, out KeyCode key) && Enum.IsDefined(key))
        {
            // Step clears the keys at the end of the frame, so GetKeyDown sees the key during this
            // one frame only.
            Engine.keys.Add(key);
            Engine.Step(Frame);
        }
        else if (verb == "click" && words.Length == 1)
        {
            Engine.click = true;
            Engine.Step(Frame);
        }
        else if (verb == "button" && arg != null && Button(arg) is MonoBehaviour script)
        {
            // Invokes the method as a UI button's click would, then steps a frame so that any
            // scene load it asks for takes place before the screen is read.
            script.GetType().GetMethod(arg).Invoke(script, null);
            Engine.Step(Frame);
        }
        else
        {
            return $"unknown command: {command}";
        }
        return Screen();
    }

    // A UI button calls a public method of the scene's script that has it.
    static MonoBehaviour Button(string method)
    {
        // DeclaredOnly keeps inherited parameterless methods such as ToString or GetHashCode from
        // matching, so "button ToString" is an unknown command.
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
        // Only scripts on active objects are searched, in the order their objects were created,
        // and the first match wins.
        return Engine.Live<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(method, flags)?.GetParameters().Length == 0);
    }

    /// <summary>
    /// In the Game scene the enemy count only includes active objects tagged Enemy or Bomber, so
    /// the inactive prefabs are not counted.
    /// </summary>
    public static string Screen()
    {
        if (Engine.scene == "GameOver")
        {
            return "GameOver: " + Object.FindObjectOfType<GameOverManager>().daysSurvivedText.text;
        }
        if (Engine.scene != "Game")
        {
            return Engine.scene;
        }
        WorldTime world = Object.FindObjectOfType<WorldTime>();
        // The position converts to Vector2 and prints with one decimal, such as "(0.0, 1.0)".
        Vector2 player = GameObject.FindGameObjectWithTag("Player").transform.position;
        int enemies = GameObject.FindGameObjectsWithTag("Enemy").Length + GameObject.FindGameObjectsWithTag("Bomber").Length;
        return $"Game: time {Time.time:F2}, day {world.GetCurrentDay()}{(world.IsNightTime() ? " night" : "")}, player {player}, health {healthText.text}, {dashText.text}, {ultimateText.text}, enemies {enemies}, bullets {GameObject.FindGameObjectsWithTag("Bullet").Length}{(pausePanel.activeSelf ? ", PAUSED" : "")}";
    }
}
