/*
 * Builds one of five named scenes out of GameObjects and components, fills the inspector fields
 * the game scripts read, drives the scene with text steps and returns the screen text plus
 * PlayerPrefs. Play calls Load, which dispatches on the name before the colon to Menu, Lifter,
 * Edy, Prison or Milk; each of these calls Host.Reset with the level and a scene name before it
 * creates anything. Do then applies each step in order, and Obj resolves the object names the
 * steps use. The shared started flag is cleared by every Load and set by the first step that is
 * not a PlayerPrefs assignment, so Key=N steps placed right after a scene name take effect before
 * the scene's first Host.Step.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part, and no game logic: builds one scene as Unity would load it (the objects the
/// scripts find, the inspector fields they read, blank placeholder art, prefab templates kept
/// inactive), runs it with the steps given and prints what a player would see.
/// </summary>
public static class Scenes
{
    /// <summary>Builds SCENE[:LEVEL], runs the steps and one more second; returns the screen and the PlayerPrefs.</summary>
    public static string Play(string scene, params string[] steps)
    {
        // The scene is built first and the steps run in the order given, so a later scene-name
        // step rebuilds the world mid-run.
        Load(scene);
        foreach (string step in steps) Do(step);
        Host.Run(1);
        return Host.Screen() + "PlayerPrefs:" + Environment.NewLine + Host.Prefs();
    }

    /// <summary>
    /// False after every Load; Do sets it and calls Host.Step once, on the first step without '='.
    /// With "edy:3 CurrentLevel=2 5", CurrentLevel is stored before that step, and the 5 seconds
    /// run after it.
    /// </summary>
    static bool started;
    /// <summary>
    /// Must stay in step with the cases in Load, because Do treats any step whose text before ':'
    /// is in this list as a scene reload.
    /// </summary>
    static readonly string[] SceneNames = { "menu", "lifter", "edy", "prison", "milk" };
    /// <summary>
    /// Appended to the refused step's own text to form the exception message.
    /// </summary>
    const string StoreOnly = ": refused, only the store's answer unlocks a vehicle";

    public static void Load(string scene)
    {
        started = false;
        string[] parts = scene.Split(':');
        // Without a colon the level is 0; "prison:2" gives 2. A non-numeric level makes int.Parse
        // throw FormatException.
        int level = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        switch (parts[0])
        {
            case "menu": Menu(level); break;
            case "lifter": Lifter(level); break;
            case "edy": Edy(level); break;
            case "prison": Prison(level); break;
            // Milk defaults to 1 rather than 0 because the level is appended to the scene name:
            // "milk" loads MilkScene1.
            case "milk": Milk(parts.Length > 1 ? level : 1); break;
            default: throw new ArgumentException("unknown scene " + parts[0]);
        }
    }

    /// <summary>
    /// Key=N sets PlayerPrefs; Obj.Method[:X] sends a message; A+B and A-B begin and end a contact;
    /// A@x,y,z moves A; A~x,y,z sets A's Rigidbody velocity; click:x,y presses the mouse for a frame;
    /// a bare number runs that many seconds; a scene's name loads it anew, keeping PlayerPrefs and statics.
    /// An object is Name or Name#k, the k-th active object of that name.
    /// </summary>
    public static void Do(string step)
    {
        double seconds;
        int eq = step.IndexOf('=');
        // Checked before anything else, so "menu" or "edy:2" reloads the scene even mid-run, and
        // Load clears started again.
        if (SceneNames.Contains(step.Split(':')[0]))
        {
            Load(step);
            return;
        }
        // Anything but PlayerPrefs happens once the scene has started (its first frame).
        if (eq < 0 && !started)
        {
            started = true;
            Host.Step();
        }
        // Parsed with the invariant culture, so "0.5" is half a second in every locale. It is
        // tested before the '=' and name checks.
        if (double.TryParse(step, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Host.Run((float)seconds);
        else if (eq > 0)
        {
            // Unlock keys such as Lifter2Unlock are refused here, before any PlayerPrefs write.
            if (Regex.IsMatch(step, @"^Lifter\d+Unlock=")) throw new ArgumentException(step + StoreOnly);
            int value;
            // An integer value becomes SetInt, as with "Coins=5000". Anything else, including
            // "1.5" or "UnlockedLevelsList=3,5,", becomes SetString.
            if (int.TryParse(step.Substring(eq + 1), out value)) PlayerPrefs.SetInt(step.Substring(0, eq), value);
            else PlayerPrefs.SetString(step.Substring(0, eq), step.Substring(eq + 1));
        }
        else if (step.StartsWith("click:"))
        {
            // Only the first two numbers are used; a third is parsed and ignored.
            float[] xy = Numbers(step.Substring(6));
            Host.Click(xy[0], xy[1]);
        }
        else if (step.Contains("@") || step.Contains("~"))
        {
            // parts[0] is the object and parts[1] its three coordinates; "Man@0,0,5" moves Man.
            // This branch comes before the '-' contact branch, so negative coordinates such as
            // "Man@-1,0,0" still mean a move.
            string[] parts = step.Split('@', '~');
            float[] p = Numbers(parts[1]);
            if (step.Contains("@")) Obj(parts[0]).transform.position = new Vector3(p[0], p[1], p[2]);
            else Obj(parts[0]).rigidbody.velocity = new Vector3(p[0], p[1], p[2]);
        }
        else if (step.Contains("."))
        {
            // Splits at the first colon only, so an argument may itself contain colons.
            string[] call = step.Split(new[] { ':' }, 2);
            // The method is whatever follows the last dot of the part before the colon, so
            // "GameManager.LevelFailed" sends LevelFailed to GameManager.
            int dot = call[0].LastIndexOf('.');
            // A method name that is declared on the purchase-events interface is refused even if
            // the target object has no such method.
            if (typeof(GSSAndroidInApp.IinAppPurchaseEvents).GetMethod(call[0].Substring(dot + 1)) != null) throw new ArgumentException(step + StoreOnly);
            object arg = null;
            // If any active object carries the name (ignoring '#k'), that object is passed;
            // otherwise the text is read as a float. "Police.StartHit:Player" passes the Player
            // object, and ":0.5" passes 0.5f.
            if (call.Length > 1) arg = Host.FindAll(call[1].Split('#')[0]).Length > 0 ? (object)Obj(call[1]) : float.Parse(call[1], CultureInfo.InvariantCulture);
            Obj(call[0].Substring(0, dot)).SendMessage(call[0].Substring(dot + 1), arg);
        }
        else if (step.Contains("+")) Host.Touch(Obj(step.Split('+')[0]), Obj(step.Split('+')[1]));
        else if (step.Contains("-")) Host.Part(Obj(step.Split('-')[0]), Obj(step.Split('-')[1]));
        else throw new ArgumentException("unknown step " + step);
    }

    public static GameObject Obj(string name)
    {
        // "Prisoner#2" looks up every active Prisoner and returns found[1]. Without '#', k is 1,
        // so the first match is returned.
        string[] parts = name.Split('#');
        GameObject[] found = Host.FindAll(parts[0]);
        int k = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        // The index is 1-based. "Name#0" would pass this check and then fail when indexing
        // found[-1].
        if (found.Length < k) throw new ArgumentException("no active object " + name);
        return found[k - 1];
    }

    static float[] Numbers(string text)
    {
        // Invariant culture, so '.' is the decimal mark; no count is checked here, and callers
        // index 0 to 2.
        return text.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
    }

    // ---- building blocks ----

    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        // The tag is set at construction; every caller that passes no tag gets "Untagged".
        GameObject o = new GameObject(name) { tag = tag };
        // Uses Unity's object-to-bool test, so a null parent leaves the object at the root.
        if (parent) o.transform.parent = parent.transform;
        // Activation happens after parenting, so an active child under an inactive parent is still
        // inactive in the hierarchy.
        o.SetActive(active);
        return o;
    }

    // A thing in the world that a player sees.
    static GameObject Thing(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        GameObject o = Make(name, parent, active, tag);
        o.AddComponent<Renderer>();
        return o;
    }

    /// <summary>
    /// The setter runs right after AddComponent and inside this call, so lambdas that capture loop
    /// variables see the current value. The returned component lets calls nest, as in
    /// With&lt;Button&gt;(Make(...)).gameObject.
    /// </summary>
    static T With<T>(GameObject o, Action<T> set = null) where T : Component, new()
    {
        T c = o.AddComponent<T>();
        if (set != null) set(c);
        return c;
    }

    static Collider Trigger(GameObject o) { return With<Collider>(o, c => c.isTrigger = true); }

    static Text Label(string name, string text, GameObject parent = null, bool active = true)
    {
        return With<Text>(Make(name, parent, active), t => t.text = text);
    }

    static AudioSource Sound(string name, GameObject parent = null, bool playOnAwake = false, bool active = true)
    {
        // The clip is a blank asset that carries the object's own name.
        return With<AudioSource>(Make(name, parent, active), a => { a.clip = Asset<AudioClip>(name); a.playOnAwake = playOnAwake; });
    }

    static T Asset<T>(string name) where T : UnityEngine.Object, new() { return new T { name = name }; }
    /// <summary>
    /// Numbering starts at 1: Assets&lt;Texture&gt;("level", 10) gives "level 1" to "level 10".
    /// </summary>
    static T[] Assets<T>(string name, int count) where T : UnityEngine.Object, new() { return Enumerable.Range(1, count).Select(i => Asset<T>(name + " " + i)).ToArray(); }

    static Camera MainCamera(Vector3 position)
    {
        // The MainCamera tag is what Camera.main finds, for example in HeroCamera.
        GameObject camera = Make("Main Camera", tag: "MainCamera");
        camera.transform.position = position;
        return With<Camera>(camera);
    }

    static UIManager Ui(GameObject gameplayUi)
    {
        UIManager ui = With<UIManager>(Make("UIManager"));
        ui.GamePlayUI = gameplayUi;
        // Both panels start inactive; UIManager.ShowLevelSuccess and ShowLevelFail activate them
        // and hide the gameplay UI.
        ui.LevelSuccessPanel = Label("LevelSuccess", "Level Complete", null, false).gameObject;
        ui.LevelFailPanel = Label("LevelFail", "Level Failed", null, false).gameObject;
        // Parented to the fail panel, so it shows only with it. It stays empty until ShowLevelFail
        // copies GameManager.gameoverTextGM into it.
        ui.FailReasonText = Label("FailReason", "", ui.LevelFailPanel);
        return ui;
    }

    // ---- the scenes ----

    public static void Menu(int level)
    {
        Host.Reset(level, "LevelSelection");
        Camera camera = MainCamera(Vector3.zero);
        Sound("BtnTap");
        LevelSelection menu = With<LevelSelection>(Make("LevelSelection"));
        menu.MainCamera = camera.gameObject;
        menu.CoinsText = Label("CoinsText", "");
        menu.ObjText = Label("ObjText", "");
        menu.LevelText = Label("LevelText", "1/10");
        // Ten textures exist while only six buttons are built below; the image starts on the first
        // of them.
        menu.LevelTextures = Assets<Texture>("level", 10);
        menu.selectedLevelTextures = Assets<Texture>("selected level", 6);
        GameObject image = Make("LevelImage");
        With<RawImage>(image, r => r.texture = menu.LevelTextures[0]);
        With<TweenPosition>(image, t => { t.to = new Vector3(-800, 0, 0); t.duration = 0.5f; });
        menu.LevelImage = image;
        menu.LeftBtn = With<Button>(Make("LeftBtn"));
        menu.RightBtn = With<Button>(Make("RightBtn"));
        menu.loadingimage = Label("LoadingImage", "Loading...", null, false).gameObject;
        menu.LevelBtnParent = Make("LevelButtons");
        // Levels 1 and 2 are open; 3 to 6 carry a lock with their price in coins.
        for (int i = 1; i <= 6; i++)
        {
            // Buttons are named "1" to "6", the names that UnlockLevelList.initialize finds with
            // GameObject.Find before it enables them and hides their "unlock" child.
            GameObject button = Make(i.ToString(), menu.LevelBtnParent);
            With<RawImage>(button, r => r.texture = menu.LevelTextures[i - 1]);
            With<Button>(button, b => b.interactable = i <= 2);
            // The price is i times 2500, so level 3 shows 7500 and level 6 shows 15000. The
            // "unlock" holder is active only for i above 2.
            Label("cost", (i * 2500).ToString(), Make("unlock", button, i > 2));
        }
        GameObject loading = Make("LoadingScreen");
        LoadingTimer timer = With<LoadingTimer>(Make("Loading", loading));
        // The timer's own source starts on "loading 1", and otherClip holds "loading 2" as the
        // second clip.
        With<AudioSource>(timer.gameObject, a => a.clip = Asset<AudioClip>("loading 1"));
        timer.otherClip = Asset<AudioClip>("loading 2");
        // Music plays on awake but its object starts inactive, so it waits until something
        // activates it.
        timer.SoundObj = Sound("MenuMusic", null, true, false).gameObject;
        With<SelteMex.TimerHandler>(Make("TimerHandler"));
    }

    public static void Lifter(int level)
    {
        Host.Reset(level, "LifterSelection");
        MainCamera(Vector3.zero);
        Sound("BtnTap");
        LifterSelection menu = With<LifterSelection>(Make("LifterSelection"));
        menu.lifterPanel = Thing("LifterPanel");
        With<Animator>(menu.lifterPanel);
        With<TweenRotation>(menu.lifterPanel);
        menu.rightBtn = With<Button>(Make("RightBtn")).gameObject;
        // Starts on the first lifter: the left button, lock and unlock-all are hidden, and only
        // the first indicator is active.
        menu.leftBtn = With<Button>(Make("LeftBtn", null, false)).gameObject;
        menu.lockImage = With<RawImage>(Make("Lock", null, false), r => r.texture = Asset<Texture>("lock")).gameObject;
        menu.unlockAll = With<Button>(Make("UnlockAll", null, false)).gameObject;
        menu.loadingimage = Label("LoadingImage", "Loading...", null, false).gameObject;
        menu.indicators = new[] { Thing("Indicator1"), Thing("Indicator2", null, false) };
    }

    // "scene for edy": the driving levels 1 to 8, picked by PlayerPrefs CurrentLevel.
    public static void Edy(int level)
    {
        Host.Reset(level, "scene for edy");
        GameObject gmObject = Make("GameManager");
        GameManager gm = With<GameManager>(gmObject);
        With<TimerScript>(gmObject);
        gm.CameraMain = MainCamera(new Vector3(0, 10, -10)).gameObject;
        Sound("BGsound", null, true);
        GameObject main = Make("MAIN");
        With<UIControllerEdy>(main);
        CarMain carMain = With<CarMain>(main);
        GameObject gameplayUi = Label("GamePlayUI", "Drive", null, false).gameObject;
        Ui(gameplayUi);
        // One array is shared by GameManager and CarMain, in the order Taxi, Jeep, Bus. Every car
        // starts inactive (see Car).
        gm.Cars = carMain.Cars = new[] { "Taxi", "Jeep", "Bus" }.Select(Car).ToArray();
        // Only the city starts active.
        gm.Enviornments = new[] { Thing("City"), Thing("Jungle", null, false), Thing("Snowland", null, false) };
        gm.mapCity1 = With<RawImage>(Make("MapCity1", gameplayUi, false), r => r.texture = Asset<Texture>("city map")).gameObject;
        gm.mapCity2 = Make("MapCity2", gameplayUi, false);
        gm.Snow = Thing("Snow", null, false);
        gm.Ocean = Thing("Ocean");
        gm.busLights = Thing("BusLights", null, false);
        gm.Directional = With<Light>(Make("Directional Light"), l => l.intensity = 0.5f);
        gm.damageSlider = With<Slider>(Make("DamageSlider"), s => s.value = 1);
        gm.TrafficText = Label("TrafficText", "Traffic hit!", null, false).gameObject;
        gm.parkingImage = With<Image>(Make("ParkingImage", null, false)).gameObject;
        gm.timeBar = Label("TimeBar", "", null, false).gameObject;
        gm.CamPos = Make("TopCamPos");
        gm.EngineSound = Sound("EngineSound");
        gm.SirenSound = Sound("SirenSound", null, true);
        gm.ObjectiveSound = Sound("ObjectiveSound");
        gm.objSounds = Assets<AudioClip>("objective", 8);
        // Children by level: Stop, a "time"-tagged child named by its seconds, EndPoint2, Snow,
        // PickupLevel and the forklift Load.
        string[] contents = { "Stop Stop", "", "Stop", "time:20", "Snow Stop", "EndPoint2", "PickupLevel Load", "" };
        gm.Levels = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            GameObject lvl = Make("Level" + (i + 1), null, false);
            GameObject start = Make("START", lvl);
            // Each level starts 10 units further along x, facing +x after the 90-degree yaw;
            // Level3 starts at x=20.
            start.transform.position = new Vector3(10 * i, 0, 0);
            start.transform.rotation = Quaternion.Euler(0, 90, 0);
            // The end point at z=60 starts active only in levels without a Stop. Level1 and Level5
            // ("Snow Stop") get an inactive one; Level2 and Level8 get an active one.
            EndPoint("EndPoint", lvl, !contents[i].Contains("Stop"), new Vector3(10 * i, 0, 60));
            // Empty entries yield no children, so levels 2 and 8 hold only START and EndPoint.
            foreach (string child in contents[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // The second end point, at z=90, always starts inactive.
                if (child == "EndPoint2") EndPoint(child, lvl, false, new Vector3(10 * i, 0, 90));
                else if (child.StartsWith("time:")) Make(child.Substring(5), lvl, true, "time");
                else if (child == "Load")
                {
                    GameObject load = Thing("Load", lvl);
                    // The forklift load sits 20 units ahead of Level7's start, 1 unit up, with a
                    // collider for LiftObjectScript.
                    load.transform.position = new Vector3(10 * i, 1, 20);
                    With<Collider>(load);
                    With<LiftObjectScript>(load);
                }
                else if (child == "Stop") Thing(child, lvl).transform.position = new Vector3(10 * i, 0, 30);
                else Make(child, lvl);
            }
            gm.Levels[i] = lvl;
        }
        // The helicopter chases the bus from 100 units behind and 30 up.
        GameObject heli = Thing("FollowHeli");
        heli.transform.position = new Vector3(0, 30, -100);
        With<MoveTowardsCar>(heli, m =>
        {
            // Index 2 is the Bus in the car array.
            m.FollowObject = gm.Cars[2];
            m.DistanceSlider = With<Slider>(Make("DistanceSlider", gameplayUi), s => s.value = 1);
            m.BustCountDownText = Label("BustCountDown", "", gameplayUi, false).gameObject;
        });
        gm.FollowHeli = heli;
        GameObject man = Thing("Man");
        man.transform.position = new Vector3(0, 0, 10);
        With<Rigidbody>(man);
        With<CapsuleCollider>(man);
        With<Animator>(man);
        With<ManWalk>(man);
        With<ManCollision>(man, c => c.canCollide = true);
    }

    static GameObject Car(string name)
    {
        // Each car template has an inactive root and a "Body" child tagged Player that carries the
        // collider. Its cameras and engine idle sound are inactive, and reversebeep plays from the
        // start at volume 0.
        GameObject car = Thing(name, null, false);
        With<Rigidbody>(car);
        With<Collider>(Make("Body", car, true, "Player"));
        With<Animator>(Make("car2", car), a => a.enabled = false);
        foreach (string child in new[] { "SideCam", "BustCam" }) With<Camera>(Make(child, car, false));
        Make("CamPos", car);
        Make("car", car, false);
        Sound("engineidle", car, true, false);
        Sound("reversebeep", car, true).volume = 0;
        return car;
    }

    static void EndPoint(string name, GameObject level, bool active, Vector3 position)
    {
        // Tagged EndPoint and made a trigger, so EndPointCollision receives entries and not
        // blocking contacts.
        GameObject end = Thing(name, level, active, "EndPoint");
        end.transform.position = position;
        Trigger(end);
        With<EndPointCollision>(end);
    }

    public static void Prison(int level)
    {
        Host.Reset(level, "PrisonScene");
        MainCamera(new Vector3(0, 10, -6));
        GameObject gameplayUi = Make("GamePlayUI");
        UIManager ui = Ui(gameplayUi);
        ui.weaponBtn = With<Button>(Make("WeaponBtn", gameplayUi, false)).gameObject;
        ui.shieldBtn = With<Button>(Make("ShieldBtn", gameplayUi)).gameObject;
        ui.RadarCam = With<Camera>(Make("RadarCam")).gameObject;
        ui.hint = Label("Hint", "Tap HIT to fight", gameplayUi).gameObject;
        With<HintDisable>(ui.hint);
        GameObject audios = Make("Audios");
        Sound("Buzzer", audios);
        Sound("LevelSuccessSound", audios);
        // Prefabs that the scripts copy without activating them wait under an inactive holder.
        GameObject prefabs = Make("Prefabs", null, false);
        AssignPArticleList effects = With<AssignPArticleList>(Make("ParticleList"));
        // The explosions are created active under the inactive Prefabs holder, so they stay hidden
        // while the copies the scripts make are not.
        effects.particlesList = Enumerable.Range(1, 9).Select(i => Thing("Explosion" + i, prefabs)).ToArray();
        effects.bloodParticle = Thing("Blood", prefabs);
        effects.HitSound = Sound("HitSound", effects.gameObject);
        effects.soundList = Assets<AudioClip>("hit", 3);
        // Three spawn spots at x = -20, 0 and 20, all at z = 30.
        for (int i = 0; i < 3; i++) Make("PrisonerPosition", null, true, "PrisonerPosition").transform.position = new Vector3(20 * i - 20, 0, 30);
        GameObject[] patrolPoints = Enumerable.Range(0, 3).Select(i => Make("PatrolPoint")).ToArray();
        // Patrol points at x = -15, 0 and 15, all at z = 15, shared by reference with the
        // prisoner's NavAgentMove.
        for (int i = 0; i < 3; i++) patrolPoints[i].transform.position = new Vector3(15 * i - 15, 0, 15);

        // Fist is index 0 and the only one shown. HeroCtrl.NextWeapon cycles modulo 3, so after
        // Baton it returns to Fist.
        GameObject player = Fighter("Player", true, "Player", new[] { "Fist", "Pistol", "Baton" });
        player.GetComponent<HealthScript>().PlayerSlider = With<Slider>(Make("PlayerHealth", gameplayUi), s => s.value = 1);
        // The shield stays hidden until ActiveWeapon.ShowShield.
        player.GetComponent<ActiveWeapon>().Shield = Thing("Shield", player, false);
        With<HeroCtrl>(player);
        With<HeroCamera>(player);
        With<Radar>(player, r => r.blipPrefab = Thing("RadarBlip", null, false));
        With<Camera>(Make("EndCam", player, false));

        // The inactive prisoner template has Hand then Bat; ChangeEnemyWeaponState picks the last,
        // Bat, and sets hasBat.
        GameObject prisoner = Fighter("Prisoner", false, "Prisoner", new[] { "Hand", "Bat" });
        With<NavMeshAgent>(prisoner, a => a.stoppingDistance = 2);
        With<NavAgentMove>(prisoner, n => n.PatrolPoints = patrolPoints);
        With<AIEnemyHit>(prisoner);
        With<RandomIdleAnim>(prisoner, r => r.enabled = false);

        // The police template is inactive and carries both HeroCtrl and HeroCamera like the
        // player.
        GameObject police = Thing("Police", null, false, "Police");
        Make("HUD", police);
        Make("Detector", police);
        With<Collider>(police);
        With<Animator>(police);
        With<PolicePrefatHit>(police);
        With<HeroCamera>(police);
        With<HeroCtrl>(police);

        GameObject gangster = Thing("Gangster", null, false);
        With<Collider>(gangster);
        With<Animator>(gangster);
        With<NavMeshAgent>(gangster, a => a.stoppingDistance = 2);
        With<NavAgentMove>(gangster, n => n.police = true);
        With<AIEnemyHit>(gangster);

        GeneratePrisoners spawner = With<GeneratePrisoners>(Make("generatePrisons"));
        spawner.Player = player;
        spawner.prisoner = prisoner;
        spawner.policeMan = police;
        spawner.Gangster = gangster;
        spawner.PrisonerCountText = Label("PrisonerCount", "", gameplayUi);
        // The level end starts inactive, as a trigger whose GameEndCollider holds an arrow that is
        // also inactive.
        spawner.LevelEndCollider = Thing("LevelEnd", null, false);
        Trigger(spawner.LevelEndCollider);
        With<GameEndCollider>(spawner.LevelEndCollider, g => g.Arrow = Thing("Arrow", null, false));
        // The hit button's LEvelScript acts on the player built above.
        With<LEvelScript>(With<Button>(Make("HitButton", gameplayUi)).gameObject, l => l.Player = player);
        With<IndicatorScript>(Thing("Indicator"));
    }

    // A fighter with a health bar, a swing and weapons (the first one shown).
    static GameObject Fighter(string name, bool active, string tag, string[] weapons)
    {
        GameObject fighter = Thing(name, null, active, tag);
        With<CapsuleCollider>(fighter);
        With<Animator>(fighter);
        With<IsHittingScript>(fighter);
        // The health bar is a visible "Bar" inside a "HUD" child of the fighter.
        With<HealthScript>(fighter, h => h.Bar = Thing("Bar", Make("HUD", fighter)));
        With<ActiveWeapon>(fighter, a => a.Weapons = weapons.Select((w, i) =>
        {
            GameObject weapon = Thing(w, fighter, i == 0);
            Trigger(weapon);
            // hasBat is set by substring, so the player's "Baton" gets true as well as the
            // prisoner's "Bat".
            With<WeaponHit>(weapon, h => h.hasBat = w.Contains("Bat"));
            return weapon;
        }).ToArray());
        return fighter;
    }

    // Milk delivery; Application.loadedLevel 1 to 4 picks how the tank empties at the shop.
    public static void Milk(int level)
    {
        // The scene name carries the level, so milk:3 loads MilkScene3.
        Host.Reset(level, "MilkScene" + level);
        With<GameManager>(Make("GameManager"));
        Ui(Make("GamePlayUI"));
        Label("MilkBottleNum", "0");
        With<Slider>(Make("FillSlider"));
        Label("DropPoints_Num", "");
        // One inactive, empty tank image is shared by the shop and all three houses.
        GameObject tank = With<Image>(Make("TankFill", null, false), i => i.fillAmount = 0).gameObject;
        GameObject shop = Thing("MilkShop");
        Trigger(shop);
        With<MilkManager>(shop, m => { m.MilkBottles_Required = 3; m.TankFill_Slider = tank; });
        for (int i = 1; i <= 3; i++)
        {
            GameObject house = Thing("House" + i);
            // Houses stand 30, 60 and 90 units along x, each a trigger with its own inactive drop
            // slider and a disabled particle emitter.
            house.transform.position = new Vector3(30 * i, 0, 0);
            Trigger(house);
            With<ParticleEmitter>(house, p => p.enabled = false);
            GameObject dropSlider = With<Slider>(Make("DropSlider" + i, null, false)).gameObject;
            With<MilkCustomer>(house, c => { c.MilkDrop_Slider = dropSlider; c.TankFill_Slider = tank; });
        }
        GameObject vehicle = Thing("Vehicle", null, true, "Vehicle");
        With<Rigidbody>(vehicle);
        With<Collider>(vehicle);
        // A separate "Player"-tagged collider exists beside the Vehicle-tagged body.
        With<Collider>(Thing("Player", null, true, "Player"));
    }
}
