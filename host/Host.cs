// The start: a console host that does the engine's part. It builds the scene's objects and prefabs
// in code (art is a blank placeholder), runs frames of 0.02 s, turns typed commands into mouse, key
// and button input, and prints the screen as text. The tests build their scene with the same code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// Each Engine.step advances Time.time by this amount, so "wait 1" runs 50 frames and the first
    /// screen, after the constructor's single frame, reads "--- 0.02 s".
    /// </summary>
    public const float frameTime = 0.02f;
    /// <summary>
    /// Order matters: build gives the prefab at index i a Heal of 3 + i, so BronzeKnight starts at
    /// 3 and SilveKnight at 17. Each name must also be a public field of bowAndArrow, because build
    /// assigns the prefab through GetField, and a missing field makes SetValue throw a
    /// NullReferenceException.
    /// </summary>
    static readonly string[] enemies = { "BronzeKnight", "ElfArrow", "ElfSword", "ElfWand", "BlueFairy", "GreenFairy", "RedFairy", "GoldKnight", "Lv1Troll", "Lv2Troll", "Lv3Troll", "Lv1ORK", "Lv2ORK", "Lv3ORK", "SilveKnight" };
    /// <summary>
    /// Like the enemy names, each must be a public GameObject field of bowAndArrow; build fills it,
    /// and the spawn command finds it by the same name.
    /// </summary>
    static readonly string[] heroes = { "BronzeKnightArmy", "GoldKnightArmy", "Lv1ORKArmy", "Lv1TrollArmy", "Lv2ORKArmy", "Lv2TrollArmy", "Lv3TrollArmy", "SilveKnightArmy" };

    public bowAndArrow game;
    public GameObject mainCamera, skill;
    /// <summary>
    /// Filled only through canvas(), in creation order, which is the order screen prints them in.
    /// </summary>
    readonly List<Canvas> canvases = new List<Canvas>();

    /// <summary>
    /// Prints the screen once, then runs one command per input line until input ends or
    /// Application.Quit sets Engine.quit.
    /// </summary>
    public static void Main()
    {
        Host host = new Host();
        Console.Write(host.screen());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Console.Write(host.run(line));
    }

    // Builds the scene and runs its first frame (Awake, then Start).
    public Host()
    {
        // Typed numbers ("press 1.5 2", "wait 0.5") and the numbers on screen always use a dot as
        // the decimal separator, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Clears the static scene, coroutines, input, quit flag and network setting, so a second
        // Host, as the tests build, starts from nothing.
        Engine.reset();
        build();
        Engine.step(frameTime);
    }

    /// <summary>
    /// Each component added to an object in the scene gets Awake at once, so bowAndArrow's Awake
    /// runs before the fields below are set. Those fields are in place by the first step, when
    /// Start is sent.
    /// </summary>
    void build()
    {
        GameObject manager = new GameObject("gameManager");
        // The camera rests at x 0 and y 0; screen treats any other x or y as a shake.
        mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.transform.position = new Vector3(0, 0, -10);
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<camMovement>();

        // The sky stands behind the field and takes the aiming ray.
        GameObject sky = new GameObject("sky") { tag = "Sky" };
        sky.transform.position = new Vector3(0, 0, 10);
        sky.AddComponent<BoxCollider>().size = new Vector3(40, 20, 0.1f);
        // SkyController starts from index 0 and steps through the three in a cycle; screen prints
        // the current sprite's name.
        Sprite[] sprites = { new Sprite { name = "sky 1" }, new Sprite { name = "sky 2" }, new Sprite { name = "sky 3" } };
        sky.AddComponent<SpriteRenderer>().sprite = sprites[0];
        sky.AddComponent<SkyController>().sprites = sprites;

        GameObject ground = new GameObject("ground") { tag = "Cube" };
        ground.transform.position = new Vector3(0, -3.5f, 0);
        // A box 1000 units wide centred at y -3.5 and 1 unit high, so its top is at y -3.
        ground.AddComponent<BoxCollider>().size = new Vector3(1000, 1, 1);

        // Its Awake sets AdsController.instance, which screen reads on every call.
        new GameObject("AdsController").AddComponent<AdsController>();

        GameObject bow = new GameObject("bow");
        // Enemy.Update ends the game once an enemy's x drops below the bow's x of -5. At speed 0.8
        // (0.016 per frame), an enemy spawned at x 9 walks the 14 units in 17.5 s while the game
        // state is game.
        bow.transform.position = new Vector3(-5, -1, 0);
        bow.AddComponent<AudioSource>();
        game = bow.AddComponent<bowAndArrow>();
        game.bowString = child(bow, "bowString");
        game.gameManager = manager;
        game.spawnValues = new Vector3(9, -1.5f, 0);
        game.spawnValuesArmy = new Vector3(-3.5f, -1.5f, 0);
        game.hazardCount = 4;
        game.spawnWait = 2;
        game.startWait = 3;
        game.waveWait = 3;

        // The "buttons:" labels are only text on screen; click looks a method up by name on its
        // own.
        game.menuCanvas = canvas("menu", "buttons: startGame showInstructions showHighscore getHeroArmy resetLevel shareFacebook goFanpage");
        game.instructionsCanvas = canvas("instructions", "Hold the left button behind the bow to aim and pull, release to shoot. Stop every enemy before it passes the bow.", "buttons: hideInstructions");
        game.highscoreCanvas = canvas("highscore");
        // Empty texts are left out of the screen line until the game fills them.
        game.actualHighscoreText = text(game.highscoreCanvas, "");
        game.newHighscoreText = text(game.highscoreCanvas, "");
        game.newHighText = text(game.highscoreCanvas, "New high score!");
        text(game.highscoreCanvas, "buttons: hideHighScore");
        game.gameCanvas = canvas("game");
        game.arrowText = text(game.gameCanvas, "");
        game.scoreText = text(game.gameCanvas, "");
        game.heroText = text(game.gameCanvas, "");
        // Shown as "(hero button: getHeroArmy)" while the Button is enabled and the object active,
        // and left out otherwise.
        game.heroButton = child(game.gameCanvas.gameObject, "hero button: getHeroArmy").AddComponent<Button>();
        game.gameOverCanvas = canvas("game over", "GAME OVER", "buttons: checkHighScore");
        game.getHero = canvas("hero", "Watch a video to get a hero for this run", "buttons: clicButtonGet showMenu");
        // Has no Text, so it shows as "(loading)" whenever it is active.
        game.getHero.gameObject.AddComponent<MenuGetArmy>().loading = child(game.getHero.gameObject, "loading");
        game.popupSuccess = canvas("popup");
        PopupSuccess popup = game.popupSuccess.gameObject.AddComponent<PopupSuccess>();
        popup.message = text(game.popupSuccess, "");
        popup.heroImage = child(game.popupSuccess.gameObject, "hero image");
        text(game.popupSuccess, "buttons: showMenu");
        game.levelUp = canvas("level up");
        // screen skips a disabled canvas, and also one whose object LevelUp.hide has made
        // inactive.
        game.levelUp.enabled = false;
        game.levelUp.gameObject.AddComponent<LevelUp>().text = text(game.levelUp, "");

        // Prefabs are out of the scene, so the components added below get no Awake here.
        // Instantiate copies them and sends Awake to the copy.
        game.arrowPrefab = Engine.prefab("arrow");
        // screen lists Arrow-tagged objects as "on the bow" until they have a Rigidbody;
        // rotateArrow also ignores turning and collisions until then.
        game.arrowPrefab.tag = "Arrow";
        game.arrowPrefab.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.1f, 0.1f);
        // With Damage 2, a BronzeKnight (Heal 3) goes to 1 after the first hit and to 0 after the
        // second, and each hit passes 2 to setPoints.
        game.arrowPrefab.AddComponent<rotateArrow>().Damage = 2;

        // Heal grows along the table of enemies; the effects sit on children 0 to 7.
        for (int i = 0; i < enemies.Length; i++)
        {
            GameObject prefab = Engine.prefab(enemies[i]);
            prefab.tag = "Enemy";
            Enemy enemy = prefab.AddComponent<Enemy>();
            enemy.Heal = 3 + i;
            enemy.speed = 0.8f;
            enemy.speed_fast = 1.6f;
            prefab.AddComponent<Rigidbody>().isKinematic = true;
            prefab.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
            // screen reads GetChild(0) to GetChild(7) on every enemy, so these must stay the
            // prefab's first eight children, or GetChild throws.
            for (int j = 0; j < 8; j++)
                child(prefab, "effect " + j).AddComponent<ParticleSystem>();
            // Writes the prefab into bowAndArrow's field of the same name.
            typeof(bowAndArrow).GetField(enemies[i]).SetValue(game, prefab);
        }
        foreach (string name in heroes)
        {
            GameObject prefab = Engine.prefab(name);
            prefab.tag = "Army";
            // Heroes get no Enemy component, and rotateArrow only damages objects tagged "Enemy".
            prefab.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
            typeof(bowAndArrow).GetField(name).SetValue(game, prefab);
        }

        // Skills plays the particles of child 1's two children.
        skill = Engine.prefab("skill");
        skill.tag = "Skill";
        skill.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        skill.AddComponent<Rigidbody>().useGravity = false;
        skill.AddComponent<AudioSource>();
        skill.AddComponent<SpriteRenderer>();
        skill.AddComponent<Skills.Skills>().Damage = 3;
        // Added before "explosion" so that the explosion becomes child index 1.
        child(skill, "art");
        GameObject explosion = child(skill, "explosion");
        child(explosion, "flash").AddComponent<ParticleSystem>();
        child(explosion, "sparks").AddComponent<ParticleSystem>();
    }

    /// <summary>
    /// The child is made at the world origin, and the parent setter keeps that world position.
    /// Under the bow at (-5, -1), for example, the bowString gets localPosition (5, 1) and stays at
    /// world (0, 0) until the bow moves.
    /// </summary>
    static GameObject child(GameObject parent, string name)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent.transform;
        return g;
    }

    /// <summary>
    /// Registers the canvas for screen; each label becomes a Text child, in order.
    /// </summary>
    Canvas canvas(string name, params string[] labels)
    {
        Canvas c = new GameObject(name).AddComponent<Canvas>();
        canvases.Add(c);
        foreach (string label in labels)
            text(c, label);
        return c;
    }

    static Text text(Canvas canvas, string label)
    {
        Text t = child(canvas.gameObject, "text").AddComponent<Text>();
        t.text = label;
        return t;
    }

    // Runs one command, then the frames it asks for (at least one), and returns the screen.
    public string run(string line)
    {
        // Repeated spaces are dropped, so "wait  1" still works; a blank line returns "" without
        // running a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        // Even input commands run a frame, so Update sees the press, release or key before
        // Input.endFrame clears them.
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "click": click(words[1], words.Skip(2).ToArray()); break;
                // The button then counts as held on every frame until a release command.
                case "press": Input.press(new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0)); break;
                // GetMouseButtonUp is true for the next frame only, and only if the button was
                // held.
                case "release": Input.release(); break;
                // KeyCode names only Escape; any other name makes Enum.Parse throw an
                // ArgumentException.
                case "key": Input.keyDown(Enum.Parse<KeyCode>(words[1])); break;
                // Rounds seconds to frames with a floor of one: "wait 1" gives 50 frames, and
                // "wait 0.001" rounds to 0, which becomes 1.
                case "wait": frames = Math.Max(1, (int)Math.Round(float.Parse(words[1]) / frameTime)); break;
                case "spawn": spawn(words[1], float.Parse(words[2]), float.Parse(words[3])); break;
                // Any word other than "off" makes the network reachable.
                case "network": Application.internetReachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
                // Returns without running a frame.
                default: return "unknown command: " + words[0] + "\n";
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidCastException)
        {
            return "cannot do '" + line + "': " + e.Message + "\n";
        }
        // Stops early once a frame quits the game.
        for (int i = 0; i < frames && !Engine.quit; i++)
            Engine.step(frameTime);
        return screen();
    }

    // A button or other call on bowAndArrow, each argument converted to its parameter's type.
    void click(string name, string[] args)
    {
        // Searches only public instance methods that bowAndArrow declares itself. It takes the
        // first, in reflection order, with that name, at least as many parameters as words, and
        // only optional parameters beyond them.
        MethodInfo method = typeof(bowAndArrow).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
            .FirstOrDefault(m => m.Name == name && args.Length <= m.GetParameters().Length && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
        if (method == null)
            throw new ArgumentException("no such button");
        // Parameters without a word take their defaults; enums are parsed by name, and other types
        // go through Convert.ChangeType, so "true" or "3" become a bool or an int.
        object[] values = method.GetParameters().Select((p, i) => i >= args.Length ? p.DefaultValue
            : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i]) : Convert.ChangeType(args[i], p.ParameterType)).ToArray();
        try
        {
            // An exception thrown by the game method is printed to the error output, and the
            // command's frame still runs.
            method.Invoke(game, values);
        }
        catch (TargetInvocationException e)
        {
            Console.Error.WriteLine(name + ": " + e.InnerException);
        }
    }

    void spawn(string name, float x, float y)
    {
        FieldInfo field = typeof(bowAndArrow).GetField(name);
        // "skill" is looked up first; any other name may be any public GameObject field of
        // bowAndArrow.
        GameObject prefab = name == "skill" ? skill : field == null ? null : field.GetValue(game) as GameObject;
        if (prefab == null)
            throw new ArgumentException("no such prefab");
        // The copy gets Awake now and Start at the next step.
        UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
    }

    public string screen()
    {
        StringBuilder s = new StringBuilder($"--- {Time.time:0.00} s\n");
        // Only canvases that are enabled and whose object is active in the hierarchy are printed.
        foreach (Canvas c in canvases.Where(c => c.enabled && c.gameObject.activeInHierarchy))
        {
            IEnumerable<string> items = Enumerable.Range(0, c.transform.childCount).Select(i => item(c.transform.GetChild(i).gameObject));
            // Children appear in the order they were added; empty items are dropped, so a canvas
            // with nothing visible prints just its name.
            s.Append("[" + c.gameObject.name + "] " + string.Join(" | ", items.Where(i => i != "")) + "\n");
        }
        if (AdsController.instance.bannerView.visible)
            s.Append("[banner ad]\n");
        Transform bow = game.transform;
        LineRenderer bowString = game.bowString.GetComponent<LineRenderer>();
        // Point 1 of the bowString's LineRenderer is taken as the middle of the string.
        s.Append($"bow at {at(bow.position)} angle {bow.eulerAngles.z:0.0}, string middle {at(bowString.GetPosition(1))}\n");
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("Arrow"))
            s.Append($"{g.name} at {at(g.transform.position)} " + (g.GetComponent<Rigidbody>() == null ? "on the bow" : "flying") + "\n");
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            // A ParticleSystem counts as playing for 1 s of game time after Play, so "(effect)"
            // shows for about 50 frames after a hit.
            bool effect = Enumerable.Range(0, 8).Any(i => g.transform.GetChild(i).GetComponent<ParticleSystem>().isPlaying);
            s.Append($"enemy {g.name} at {at(g.transform.position)} Heal {g.GetComponent<Enemy>().Heal}" + (effect ? " (effect)" : "") + "\n");
        }
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("Army"))
            s.Append($"hero {g.name} at {at(g.transform.position)}\n");
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("Skill"))
            s.Append($"skill at {at(g.transform.position)} alpha {g.GetComponent<SpriteRenderer>().material.color.a:0.00}\n");
        s.Append("sky: " + SkyController.instance.GetComponent<SpriteRenderer>().sprite.name + "\n");
        // Any x or y away from the resting (0, 0) is reported as a shake.
        if (mainCamera.transform.position.x != 0 || mainCamera.transform.position.y != 0)
            s.Append($"camera shaking at {at(mainCamera.transform.position)}\n");
        if (Engine.quit)
            s.Append("quit\n");
        return s.ToString();
    }

    // A canvas child: its text, or its name in brackets (a button, a sign, an image); "" when hidden.
    static string item(GameObject g)
    {
        Text label = g.GetComponent<Text>();
        Button button = g.GetComponent<Button>();
        if (!g.activeSelf || label != null && !label.enabled || button != null && !button.enabled)
            return "";
        return label != null ? label.text : "(" + g.name + ")";
    }

    /// <summary>
    /// Two decimals, x and y only; z is dropped.
    /// </summary>
    static string at(Vector3 p)
    {
        return $"({p.x:0.00}, {p.y:0.00})";
    }
}
