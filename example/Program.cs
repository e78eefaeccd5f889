// The host's part, as the Unity editor and a player would do it: builds the scenes and turns typed
// commands into clicks, key presses, car moves and frames.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads one command per line from standard input until input ends or Engine.quit is set
/// (Application.Quit sets it). Start runs first, so the menu scene is built before any command
/// arrives.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>Registers the scenes, loads the menu and runs its first frame.</summary>
    public static void Start()
    {
        // The array position is the scene index that "load N" uses: 0 builds the menu, 1 builds a
        // scene with no objects, and 2 builds the level.
        Action[] scenes = { Menu, () => { }, Level };
        for (int i = 0; i < scenes.Length; i++)
        {
            // A C# for loop shares one variable across all its closures, so the index is copied
            // here. Without the copy, every builder would read i after the loop ended (3) and
            // index past the array.
            int index = i;
            Engine.Register(index, () => { Console.WriteLine("scene " + index); scenes[index](); });
        }
        // LoadLevel only records the pending scene. It is the Frame inside this command that
        // builds the menu and runs its Awake, Start and Update.
        Run("load 0");
    }

    /// <summary>Runs one command; a mistyped one prints a line and changes nothing.</summary>
    public static void Run(string line)
    {
        // Runs of spaces are dropped. An empty line gives an empty array, so w[0] throws and the
        // catch prints "cannot : …" instead of crashing the loop.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w[0])
            {
                case "click":
                    // "click Type.Method" needs a public method with no parameters, because Invoke
                    // passes none. A method with parameters, or a name that is not found, throws
                    // and is reported below. One frame then runs so the click's effects settle.
                    string[] parts = w[1].Split('.');
                    Type type = FindType(parts[0]);
                    var method = type.GetMethod(parts[1]);
                    method.Invoke(method.IsStatic ? null : First(type), null);
                    Engine.Frame();
                    break;
                case "key":
                    // Enum.Parse is case-sensitive. The key counts as pressed for exactly one
                    // frame, because Frame clears the pressed set at its end.
                    Engine.Press(Enum.Parse<KeyCode>(w[1]));
                    Engine.Frame();
                    break;
                case "move":
                    // Only the first object with that name moves. The move is an instant jump
                    // followed by one frame, so overlaps are judged at the new position only.
                    Engine.objects.First(o => o.name == w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
                    Engine.Frame();
                    break;
                case "wait":
                    // Seconds become 0.02 s frames, rounded to nearest with ties to even. "wait 1"
                    // runs 50 frames and "wait 0.1" runs 5, but "wait 0.01" gives 0.5, which
                    // rounds to 0 and runs nothing. With timeScale 0 the frames still run, only
                    // with zero deltaTime.
                    for (int i = (int)Math.Round(Number(w[1]) / 0.02); i > 0; i--) Engine.Frame();
                    break;
                case "load":
                    Application.LoadLevel(int.Parse(w[1]));
                    Engine.Frame();
                    break;
                case "pref":
                    // "pref Key N" stores an int. "pref Key" prints the stored one, and prints 0
                    // for a key never set.
                    if (w.Length > 2) PlayerPrefs.SetInt(w[1], int.Parse(w[2]));
                    else Console.WriteLine(PlayerPrefs.GetInt(w[1]));
                    break;
                case "get":
                    // With the invariant culture, floats print with a dot. A null result prints as
                    // an empty line.
                    Console.WriteLine(Convert.ToString(Get(w[1]), CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps an exception thrown inside an invoked method, so the inner message
            // is preferred. Missing arguments and unknown names also end up here, and the command
            // then has no further effect.
            Console.WriteLine("cannot " + line + ": " + (e.InnerException ?? e).Message);
        }
    }

    /// <summary>
    /// Parsing with the invariant culture makes "0.5" read the same whatever the machine's regional
    /// settings are.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// The game's assembly is searched before the engine's. First throws when no type has that
    /// simple name, and if both assemblies have one, the game's type wins.
    /// </summary>
    static Type FindType(string name) =>
        typeof(InGameUI).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()).First(t => t.Name == name);

    /// <summary>The first component of that type in the scene.</summary>
    static object First(Type type)
    {
        // GetComponent<T> is closed over the runtime type. Objects are tried in scene-list order,
        // inactive ones included, and First throws if none has the component.
        var getComponent = typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type);
        return Engine.objects.Select(o => getComponent.Invoke(o, null)).First(c => c != null);
    }

    /// <summary>"Type.member.member…": a static member, or that of the first component of the type.</summary>
    static object Get(string path)
    {
        // Each later segment must be a public field or property of the previous value's runtime
        // type. For example, in "ParkingScript.transform.position", transform is an instance
        // property, so the walk starts from the first ParkingScript, then goes to its Transform,
        // then to that Transform's Vector3.
        string[] names = path.Split('.');
        Type type = FindType(names[0]);
        object value = null;
        for (int i = 1; i < names.Length; i++)
        {
            var field = type.GetField(names[i]);
            var property = type.GetProperty(names[i]);
            // Only the first segment decides whether an instance is needed: a static member is
            // read from null, an instance member from First(type). A name that is neither a field
            // nor a property leaves property null, and this line throws.
            if (i == 1 && !(field?.IsStatic ?? property.GetMethod.IsStatic)) value = First(type);
            value = field != null ? field.GetValue(value) : property.GetValue(value);
            // Once a value is null, type becomes null, so any further segment throws and is
            // reported as "cannot get …".
            type = value?.GetType();
        }
        return value;
    }

    static void Show()
    {
        // Objects under an inactive parent are skipped, so the hidden level-data objects and all
        // their children do not appear.
        foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            string line = o.name + " " + o.transform.position;
            var anim = o.GetComponent<Animator>();
            if (anim != null) line += string.Concat(anim.bools.Select(b => " " + b.Key + "=" + b.Value));
            var text = o.GetComponent<Text>();
            if (text != null) line += " text=\"" + text.text + "\"";
            var slider = o.GetComponent<Slider>();
            if (slider != null) line += " slider=" + slider.value.ToString(CultureInfo.InvariantCulture);
            var canvas = o.GetComponent<Canvas>();
            if (canvas != null) line += " canvas=" + (canvas.enabled ? "on" : "off");
            Console.WriteLine(line);
        }
    }

    /// <summary>Makes an object as the editor lays it out; box gives it a BoxCollider of that size.</summary>
    static GameObject Make(string name, string tag = "Untagged", Transform parent = null, Vector3 position = default,
        Vector3? box = null, bool trigger = false, bool active = true)
    {
        // The parent is set before the position, so the given position is a world position and the
        // stored offset is derived from it. Activity is set last, after the collider is added.
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.position = position;
        if (box != null)
        {
            // The size is the box's full extent, centred on the object's position.
            var collider = go.AddComponent<BoxCollider>();
            collider.size = box.Value;
            collider.isTrigger = trigger;
        }
        go.SetActive(active);
        return go;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// maxValue must be set before value, because the setter clamps to the current range. With the
    /// default maximum of 1, the value would be clamped to 1 instead of 100.
    /// </summary>
    static Slider Full(GameObject go)
    {
        var slider = go.AddComponent<Slider>();
        slider.maxValue = 100;
        slider.value = 100;
        return slider;
    }

    static void Menu()
    {
        // ExitDialog is the exit dialog's object and also carries the Animator used for it.
        var menu = Make("MainMenu").AddComponent<MainMenuScript>();
        menu.ExitDailog = Make("ExitDialog");
        menu.anim = menu.ExitDailog.AddComponent<Animator>();
        menu.anim2 = Make("SettingsDialog").AddComponent<Animator>();
        menu.aud = menu.gameObject.AddComponent<AudioSource>();
        menu.clp = Clip("click");
        var ads = menu.gameObject.AddComponent<AdsScript>();
        // These identifiers are only passed on to the ad classes, which print them when loading or
        // showing.
        ads.AdmobBanner = "admob-banner-0001";
        ads.AdmobInterstitial = "admob-interstitial-0002";
        ads.LeadboltAlert = "leadbolt-alert-0003";
        ads.LeadboltInterstitial = "leadbolt-interstitial-0004";
        var button = Make("Button");
        button.AddComponent<ClickSound>();
        button.AddComponent<AudioSource>().clip = Clip("click");
    }

    static void Level()
    {
        // The "GameUI" tag is what ParkingIndex.Parked uses, through FindGameObjectWithTag, to
        // reach this InGameUI.
        var ui = Make("GameUI", "GameUI").AddComponent<InGameUI>();
        ui.aud = ui.gameObject.AddComponent<AudioSource>();
        ui.startDiaanim = Make("StartDialog").AddComponent<Animator>();
        ui.Pauseanim = Make("PauseDialog").AddComponent<Animator>();
        ui.timeupAnim = Make("TimeUpDialog").AddComponent<Animator>();
        ui.damegedanim = Make("DamagedDialog").AddComponent<Animator>();
        ui.sucessDiaAnim = Make("SuccessDialog").AddComponent<Animator>();
        ui.TimeRemaining = Make("TimeRemaining").AddComponent<Text>();
        ui.loading = Make("Loading", active: false);
        ui.rcccan = Make("CarControllerCanvas");
        ui.rcccan.AddComponent<Canvas>();
        ui.UIExtras = new[] { Make("Controls"), Make("PauseButton") };
        ui.clp = Clip("click");
        ui.failure = Clip("failure");
        ui.success = Clip("success");
        // The ground's top face sits at y 0 and it spans x -100 to 1200 and z -110 to 190. A car
        // at y 0.5 with height 1 spans 0 to 1, and overlap checks use strict inequalities, so the
        // car touches the ground only when lowered (at y 0 it spans -0.5 to 0.5).
        Make("Ground", "safe", position: new Vector3(550, -0.5f, 40), box: new Vector3(1300, 1, 300));

        // The car's box is 2 wide, 1 high and 4 long, so at z 20 it covers z 18 to 22.
        var car = Make("Player", "Player", position: new Vector3(0, 0.5f, -20), box: new Vector3(2, 1, 4));
        car.AddComponent<Rigidbody>();
        var park = car.AddComponent<ParkingScript>();
        park.aud = car.AddComponent<AudioSource>();
        park.parkslider = Make("ParkSlider", active: false);
        Full(park.parkslider);
        park.carcanvas = Make("CarCanvas");
        park.carcanvas.AddComponent<Canvas>();
        park.charcan = Make("PassengerCanvas").AddComponent<Canvas>();
        park.charcan.enabled = false;
        park.charcam = Make("PassengerCamera", active: false);
        park.instruction = Make("Instruction", active: false);
        park.objectivetext = Make("ObjectiveText").AddComponent<Text>();
        park.anim = Make("ObjectiveDialog").AddComponent<Animator>();
        park.clp = Clip("click");
        park.diamond = Clip("diamond");
        // The list starts empty here; LevelTests expects the chosen level's spot array to take its
        // place.
        park.parkings = new GameObject[0];
        car.AddComponent<Damage>().sli = Full(Make("Health"));
        // The door spot is a child of the car. World position (-2, 0.5, -20) against the car at
        // (0, 0.5, -20) gives an offset of (-2, 0, 0), so the trigger follows the car 2 units
        // toward -x.
        Make("DoorSpot", "character park", car.transform, new Vector3(-2, 0.5f, -20), new Vector3(1, 1, 1), true).AddComponent<CharacterPark>();

        ui.spawns = new Transform[12];
        ui.Leveltexts = new GameObject[12];
        ui.Levelsdata = new GameObject[12];
        for (int k = 0; k < 12; k++)
        {
            float x = 100 * k;
            // Every level object is a child of its inactive data object, so no level's objects get
            // frames, contacts or Show until that data object is activated.
            var data = ui.Levelsdata[k] = Make("Level" + (k + 1) + "Data", active: false);
            ui.Leveltexts[k] = Make("Level" + (k + 1) + "Text", active: false);
            ui.Leveltexts[k].AddComponent<Text>().text = "Level " + (k + 1) + ": two passengers to deliver";
            // Level k's spawn is at (100k, 0.5, 0). For example, k 11 puts it at (1100, 0.5, 0).
            ui.spawns[k] = Make("Spawn" + (k + 1), parent: data.transform, position: new Vector3(x, 0.5f, 0)).transform;
            var spots = new GameObject[4];
            for (int s = 0; s < 4; s++)
            {
                float z = 20 * (s + 1);
                // Spots sit at z 20, 40, 60 and 80 with a 4 × 6 footprint. The last argument
                // leaves only the first spot of each level active.
                spots[s] = Make("Spot" + (k + 1) + "." + (s + 1), "Parking", data.transform, new Vector3(x, 0, z), new Vector3(4, 0.1f, 6), true, s == 0);
                // Spot indexes alternate 1, 2, 1, 2, so the spots at z 20 and 60 are index 1
                // (pickups) and those at z 40 and 80 are index 2 (drop-offs).
                spots[s].AddComponent<ParkingIndex>().indexofparking = s % 2 + 1;
                if (s % 2 == 1) continue;
                // Passengers exist only beside pickups, 5 units toward -x: at (x-5, 0.5, 20) and
                // (x-5, 0.5, 60).
                var passenger = Make("Passenger", "passenger", data.transform, new Vector3(x - 5, 0.5f, z), new Vector3(1, 1, 1), true);
                passenger.AddComponent<CharacterMoveClass>().enabled = false;
                passenger.AddComponent<LookAtTarget>();
            }
            // This relies on public fields named level1Parkings through level12Parkings. A missing
            // name makes GetField return null, and SetValue then throws.
            typeof(InGameUI).GetField("level" + (k + 1) + "Parkings").SetValue(ui, spots);
            // Per level there are three more boxes: a Bonus trigger at z 30, a solid Wall at z 50
            // and a Water trigger tagged "Damaged" at z 70, all at x + 6.
            Make("Bonus", "Bonus", data.transform, new Vector3(x + 6, 0.5f, 30), new Vector3(1, 1, 1), true);
            Make("Wall", parent: data.transform, position: new Vector3(x + 6, 1, 50), box: new Vector3(2, 2, 2));
            Make("Water", "Damaged", data.transform, new Vector3(x + 6, 0, 70), new Vector3(4, 0.2f, 4), true);
        }
    }
}
