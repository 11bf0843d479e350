// The Player: does the engine's part for the game's scripts. It builds the four scenes as the game's Unity
// scenes would hold them, runs the frames, and passes on what a player does, typed one command a line.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using com.ootii.Cameras;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Each typed line is handled in full before the next is read, and only wait advances time, so
    /// commands between waits act on a paused game. The loop ends when input runs out or
    /// Engine.Quitting is set.
    /// </summary>
    public static void Main()
    {
        Start(Console.Out);
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
            Command(line);
    }

    /// <summary>Launches the game: a fresh engine, the scenes registered, SplashScene loaded and its first frame run.</summary>
    public static void Start(TextWriter log)
    {
        // With the invariant culture, float.Parse and the logged numbers both use a dot, so a line
        // like wait 0.5 means the same on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Reset must come first because it gives Engine.Scenes a new, empty dictionary, so scenes
        // registered before it would be lost.
        Engine.Reset(log);
        Engine.Scenes["SplashScene"] = SplashScene;
        Engine.Scenes["MainMenu"] = MainMenu;
        Engine.Scenes["LoadingScene"] = LoadingScene;
        Engine.Scenes["GamePlay"] = GamePlay;
        Engine.Load("SplashScene");
        Engine.Frame();
    }

    /// <summary>wait S, call Type.Method [arg], axis Name Value, pref Key Value, show Name; # starts a comment.</summary>
    public static void Command(string line)
    {
        // Text after the first # is cut off and runs of spaces collapse. For example, 'wait  1.5 #
        // intro' gives the words wait and 1.5, and a blank or comment-only line does nothing.
        var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // A missing argument throws IndexOutOfRangeException and a bad number throws
        // FormatException. An unknown command is thrown as FormatException too, so all three only
        // log the line; other exceptions are not caught here.
        try
        {
            switch (words[0])
            {
                // Engine.Run plays round(S / 0.02) frames, so wait 1 runs 50 frames.
                case "wait": Engine.Run(float.Parse(words[1])); break;
                case "call": Call(words[1], words.Length > 2 ? words[2] : null); break;
                case "axis": ControlFreak2.CF2Input.SetAxis(words[1], float.Parse(words[2])); break;
                // For example, pref LevelUnlock 3 lets LevelSelection.btn_Level accept levels 1 to
                // 3, and pref Level sets the level that GamePlay is built for.
                case "pref": PlayerPrefs.SetInt(words[1], int.Parse(words[2])); break;
                case "show": Show(words[1]); break;
                default: throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Engine.Log("not understood: " + line);
        }
    }

    /// <summary>What the engine does for a button, an event or a contact: the method of the first active script of that type.</summary>
    static void Call(string name, string arg)
    {
        // A name without a dot throws IndexOutOfRangeException, which Command reports as not
        // understood; anything after a second dot is ignored.
        var (typeName, methodName) = (name.Split('.')[0], name.Split('.')[1]);
        var type = typeof(GameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
        var target = type == null ? null : Object.FindObjectOfType(type) as MonoBehaviour;
        var method = target?.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null)
        {
            Engine.Log("nothing to call: " + name);
            return;
        }
        // Only the first parameter decides how arg is turned into a value; a method with no
        // parameters is called with none, and arg is then ignored.
        var parameter = method.GetParameters().FirstOrDefault()?.ParameterType;
        // Objects are searched in Engine.Objects order. For a Collider parameter, objects without
        // a Collider are passed over, and among same-named objects, such as the three called
        // Destination, the first is used.
        var other = arg == null ? null : Engine.Objects.FirstOrDefault(o => o.name == arg && (parameter != typeof(Collider) || o.GetComponent<Collider>() != null));
        // int and float are parsed from arg, a Collider parameter gets the named object's
        // collider, and a Collision wraps the object. Any other type gets the GameObject itself,
        // or null when no object had that name; for example, call X.M Box1, for an M taking a
        // Collider, passes Box1's BoxCollider.
        object value = parameter == null ? null
            : parameter == typeof(int) ? int.Parse(arg)
            : parameter == typeof(float) ? float.Parse(arg)
            : parameter == typeof(Collider) ? other?.GetComponent<Collider>()
            : parameter == typeof(Collision) ? new Collision(other) : other;
        var result = Engine.Call(target, methodName, parameter == null ? new object[0] : new[] { value });
        // A method returning IEnumerator is run as a coroutine on the target, as Unity does with
        // event methods written that way.
        if (result is IEnumerator routine)
            target.StartCoroutine(routine);
    }

    static void Show(string name)
    {
        var go = Engine.Objects.FirstOrDefault(o => o.name == name);
        if (go == null)
        {
            Engine.Log("no object " + name);
            return;
        }
        var t = go.transform;
        Engine.Log(name + ": active=" + go.activeSelf + " position=" + t.position + " euler=" + t.eulerAngles + " scale=" + t.localScale);
        foreach (var c in go.GetComponents<Component>())
        {
            // Cases are tried in order, so a component matching Text, Image or Renderer is never
            // listed as a script. A script shows only the public fields its own class declares,
            // skipping arrays and generic types such as lists.
            string shown = c switch
            {
                Text text => "text=\"" + text.text + "\"",
                Image image => "fill=" + image.fillAmount.ToString("0.##") + " alpha=" + image.color.a.ToString("0.##"),
                Renderer r => "enabled=" + r.enabled + " offset=" + r.material.GetTextureOffset("_MainTex"),
                MonoBehaviour b => string.Join(" ", b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(f => !f.FieldType.IsArray && !f.FieldType.IsGenericType)
                    .Select(f => f.Name + "=" + Format(f.GetValue(b)))),
                _ => null
            };
            if (shown != null)
                Engine.Log("  " + c.GetType().Name + ": " + shown);
        }
    }

    static string Format(object value)
    {
        // Floats keep at most three decimals, so 0.4000001 shows as 0.4. Unity objects show their
        // name, or none when null or destroyed through Object's bool test, and any other null also
        // shows none.
        return value is float f ? f.ToString("0.###") : value is Object o ? (o ? o.name : "none") : value?.ToString() ?? "none";
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    static GameObject Contact(string name, string tag = "Untagged")
    {
        var go = Make(name);
        go.tag = tag;
        go.AddComponent<BoxCollider>();
        return go;
    }

    static void SplashScene()
    {
        Add<SplashScene>("SplashScene");
        Add<DontDestroyOnLoad>("GameMusic");
    }

    static void MainMenu()
    {
        var menu = Add<MainMenuUI>("MainMenuUI");
        menu.MainMenu = Make("MainMenu");
        // panelLevel starts hidden, so its LevelSelection gets no Awake, Start or updates until
        // something shows it.
        menu.panelLevel = Make("panelLevel", null, false);
        menu.panelLevel.AddComponent<LevelSelection>();
        Add<DontDestroyOnLoad>("GameMusic");
        // Wire runs last, when every object of the scene exists, so its lookups by type and name
        // find them instead of making new ones.
        Wire();
    }

    static void LoadingScene()
    {
        var bar = Add<Image>("fillImage");
        bar.fillAmount = 0;
        Add<Loading>("Loading").fillImage = bar;
        Wire();
    }

    static void GamePlay()
    {
        Add<AudioSource>("Canvas");
        // Ten hidden roots, Level1 to Level10, are made. LevelManager.Awake shows only
        // Levels[Level - 1], so with pref Level 3 only Level3 appears, and a Level outside 1 to 10
        // shows none.
        Add<LevelManager>("LevelManager").Levels = Enumerable.Range(1, 10).Select(i => Make("Level" + i, null, false)).ToArray();
        var manager = Add<GameManager>("GameManager");
        (manager.pnPleaseWait, manager.nextButton) = (Add<Image>("pnPleaseWait").gameObject, Make("nextButton"));
        Add<ProgressBar>("ProgressBar");
        var camera = Add<CameraController>("Camera").gameObject;
        camera.AddComponent<FreeLookCam>().m_LookAngle = 45;
        camera.AddComponent<ProtectCameraFromWallClip>();

        var excavator = Add<ExcavatorControl>("Excavator");
        excavator.gameObject.AddComponent<RCC_CarControllerV3>();
        excavator.body = Make("ExcavatorBody", excavator.gameObject).transform;
        excavator.lBow = Make("ExcavatorBoom", excavator.body.gameObject).transform;
        excavator.arm = Make("ExcavatorArm", excavator.lBow.gameObject).transform;
        // The limits set next are in degrees. ExcavatorControl reads each angle as -180 to 180 and
        // steps only while inside them, so at 0.4 degrees per FixedUpdate and one FixedUpdate per
        // frame, the body needs about 225 frames (4.5 s) to turn from 0 to 90.
        excavator.hand = Make("ExcavatorBucket", excavator.arm.gameObject).transform;
        (excavator.minBody, excavator.maxBody, excavator.minLBow, excavator.maxLBow) = (-90, 90, -20, 40);
        (excavator.minArm, excavator.maxArm, excavator.minHand, excavator.maxHand) = (-60, 10, -90, 30);
        var tower = Add<CranController>("TowerCrane");
        tower.rotatPart = Make("TowerCraneTop", tower.gameObject).transform;
        tower.trolley = Make("Trolley", tower.rotatPart.gameObject).transform;
        (tower.minScroll, tower.maxScroll) = (2, 20);
        // The trolley starts at x = 2, its minScroll, so at first only a StateScroll of 1 moves
        // it, outward along the jib.
        tower.trolley.localPosition = new Vector3(2, 0, 0);
        var crane = Add<MobileTowerCrane>("MobileCrane");
        crane.body = Make("CraneBody", crane.gameObject).transform;
        crane.lBow = Make("CraneBoom", crane.body.gameObject).transform;
        (crane.minBody, crane.maxBody, crane.minLBow, crane.maxLBow) = (-90, 90, 0, 60);
        foreach (var part in new[] { crane.extendPart1 = Make("CraneExtend1", crane.lBow.gameObject), crane.extendPart2 = Make("CraneExtend2", crane.lBow.gameObject) })
            part.transform.localPosition = new Vector3(-0.08f, 0, 0);
        crane.extendPart1.transform.localEulerAngles = crane.extendPart2.transform.localEulerAngles = new Vector3(0, 270, 0);
        crane.rope = Make("Rope", crane.lBow.gameObject);
        crane.rope.transform.localScale = new Vector3(1, 0.005611429f, 1);
        crane.followPoint = Make("HookPoint", crane.rope).transform;
        crane.hook = Add<Hook>("Hook").gameObject;
        Add<FreakManager>("FreakManager");

        // Each machine gets a Rigidbody, a vehicle controller and a hidden Driver child. The three
        // are then linked to each other and to the excavator and tower crane through their fields.
        var mixer = Machine<Mixture>("Mixture");
        var loader = Machine<Loader>("Loader");
        var forklift = Machine<PalletJack>("Forklift");
        (loader.excvator, mixer.loader, mixer.forkLifter, loader.forkLifter, mixer.crane) = (excavator.gameObject, loader.gameObject, forklift.gameObject, forklift.gameObject, tower.gameObject);
        forklift.lifter = Make("Forks", forklift.gameObject);
        forklift.lifter.transform.localPosition = new Vector3(0, -0.73f, 0);
        forklift.objectPos = Make("LoadPoint", forklift.lifter).transform;
        var mission = Add<MissionAI>("MissionAI");
        (mission.firstPlayer, mission.secondPlayer, mission.thirdPlayer) = (mixer.gameObject, loader.gameObject, forklift.gameObject);
        // The story text reads Preferences.Level when GamePlay is built, so a pref Level command
        // must come before the scene loads to change it.
        mission.levelStory = "Level " + Preferences.Instance.Level + ": drive to the highlighted place";
        foreach (var (spawn, x) in new[] { ("firstPlayerPosition", 10), ("secondPlayerPosition", 20), ("thirdPlayerPosition", 30) })
            Make(spawn).transform.position = new Vector3(x, 0, 10);

        for (int i = 1; i <= 4; i++)
            Contact("Box" + i, "PickAble");
        // Contact is first used for the boxes, so this BoxCollider belongs to one of them, and
        // only that box gets PickObjects.
        Object.FindObjectOfType<BoxCollider>().gameObject.AddComponent<PickObjects>();
        for (int i = 0; i < 3; i++)
            Contact("Destination", "Destination");
        // The four slots are turned 30, 60, 90 and 120 degrees about y (30 · i + 30).
        var thrower = Contact("Thrower");
        for (int i = 0; i < 4; i++)
            Make("Slot" + i, thrower).transform.localEulerAngles = new Vector3(0, 30 * i + 30, 0);
        // Rod is made four times.
        foreach (var name in new[] { "Destroyer", "Water", "Final", "UpComing", "Rod", "Rod", "Rod", "Rod", "Rod", "Destroy" })
            Contact(name);
        var well = Contact("Well", "Well");
        for (int i = 0; i < 3; i++)
        {
            var piece = Make("WellPiece" + i, well);
            piece.AddComponent<MeshRenderer>();
            piece.AddComponent<MeshFilter>();
            piece.transform.localPosition = new Vector3(0, i, 0);
        }
        Make("Blinking").tag = "Blinking";

        var placing = Add<PlacingObjects>("SkyScraperLeft");
        placing.gameObject.AddComponent<SkyScraperLeft>();
        placing.placingObjects = Enumerable.Range(1, 3).Select(i => Make("Part" + i, placing.gameObject)).ToArray();
        // The three target positions are roots at y 10, 20 and 30, not children of SkyScraperLeft.
        placing.placingObjectsPositions = Enumerable.Range(1, 3).Select(i => Make("PartPosition" + i).transform).ToArray();
        for (int i = 0; i < 3; i++)
            placing.placingObjectsPositions[i].position = new Vector3(0, 10 * i + 10, 0);
        placing.placingParents = new GameObject[0];
        var pump = Add<PumpFiller>("PumpFiller");
        pump.interActCollider = Contact("interActCollider");
        // btnStartFilling is made as a child of controlsParent, which is assigned in the same call
        // and starts hidden.
        Make("btnStartFilling", pump.controlsParent = Make("controlsParent", null, false));
        Add<SandParticles>("SandParticles");
        Make("Spark", Add<Welding>("Welding").gameObject, false);
        var builder = Add<WellConstruction>("WellConstruction");
        builder.gameObject.AddComponent<MeshRenderer>();
        builder.isAllow = true;
        builder.placingPrefab = Add<MeshRenderer>("placingPrefab").gameObject;
        builder.placingPrefab.AddComponent<MeshFilter>();

        Add<MeshRenderer>("Road").gameObject.AddComponent<MoveOffset>();
        Add<Nuts>("Nuts");
        Add<WheelMover>("Wheel").Y = true;
        var path = Add<WayPoints>("WayPoints").gameObject;
        for (int i = 0; i < 3; i++)
            Make("WayPoint" + i, path).transform.localPosition = new Vector3(i * 5, 0, 0);
        Add<Point>("Point");
        Wire();
    }

    /// <summary>A drivable machine: a body, a driver's child first, and the vehicle controller.</summary>
    static T Machine<T>(string name) where T : Component
    {
        var machine = Add<T>(name);
        machine.gameObject.AddComponent<Rigidbody>();
        machine.gameObject.AddComponent<RCC_CarControllerV3>();
        Make(name + "Driver", machine.gameObject, false);
        return machine;
    }

    /// <summary>
    /// What the scene does not set: a game script's field points at the scene's script of that type, else at the object named
    /// after the field, made when there is none (a GameObject field's starts hidden); an array field is empty.
    /// </summary>
    static void Wire()
    {
        // Only scripts in the global namespace are filled, so namespaced ones such as the cameras
        // are left alone. ToList fixes the set of scripts first, so objects made below do not
        // change what this loop walks.
        foreach (var b in Engine.Objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.GetType().Namespace == null).ToList())
            foreach (var f in b.GetType().GetFields().Where(f => f.GetValue(b) == null))
            {
                var type = f.FieldType;
                if (type.IsArray)
                    f.SetValue(b, Array.CreateInstance(type.GetElementType(), 0));
                else if (typeof(MonoBehaviour).IsAssignableFrom(type) && Object.FindObjectOfType(type) is Object found)
                    f.SetValue(b, found);
                else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    // Otherwise the field gets the object named after it, made when none exists.
                    // For example, a GameObject field named panel with no panel object gets a new
                    // hidden root called panel, while a component field's new object is made
                    // active.
                    var go = Engine.Objects.FirstOrDefault(o => o.name == f.Name) ?? Make(f.Name, null, type != typeof(GameObject));
                    f.SetValue(b, type == typeof(GameObject) ? go : go.GetComponent(type) ?? go.AddComponent(type));
                }
                else if (typeof(Object).IsAssignableFrom(type))
                    f.SetValue(b, Activator.CreateInstance(type));
            }
    }
}
