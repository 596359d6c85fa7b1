// Scene 0 (the menu) and scene 1 (the race), built in code as the editor lays them out: the names,
// tags and inspector fields the scripts read, the buttons under their panels, and the lists of what
// the host prints and clicks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>
    /// Each scene builder refills these lists. ui is what State prints, cars holds the car objects
    /// State lists, and levelButtons holds the menu's level buttons in number order.
    /// </summary>
    static readonly List<GameObject> ui = new List<GameObject>(), cars = new List<GameObject>(), levelButtons = new List<GameObject>();
    /// <summary>
    /// The key is a handler's method name. A handler shared by several buttons, such as Restart on
    /// three panels, gets a list in build order, and Click uses the first active one.
    /// </summary>
    static readonly Dictionary<string, List<KeyValuePair<GameObject, Action>>> buttons = new Dictionary<string, List<KeyValuePair<GameObject, Action>>>();

    static GameObject Make(string name, GameObject parent = null, string tag = null, bool active = true, Vector3 at = default(Vector3))
    {
        GameObject g = new GameObject(name);
        // The position is set before the parent is attached, so at is an offset from the parent's
        // position at that moment. For example, Startpos under a car at (-3, 0, 0) with at (0,
        // 0.3, 0.2) lands at (-3, 0.3, 0.2). Attaching the parent afterwards keeps that world
        // position.
        g.transform.position = (parent != null ? parent.transform.position : default(Vector3)) + at;
        g.transform.parent = parent != null ? parent.transform : null;
        if (tag != null) g.tag = tag;
        // SetActive(true) would wake scripts, but Engine.Wake returns early while a scene is being
        // built. Engine.Load wakes everything once the builder ends.
        g.SetActive(active);
        return g;
    }

    static GameObject Panel(GameObject parent, string name, bool active)
    {
        GameObject g = Make(name, parent, null, active);
        // Panels go into ui, so State lists each one whenever it and all its parents are active.
        ui.Add(g);
        return g;
    }

    static Text Label(GameObject parent, string name)
    {
        // A label is a panel with a Text, so State prints its text beside its name.
        return Panel(parent, name, true).AddComponent<Text>();
    }

    // A button runs its handler when clicked; the host finds it by the handler's name.
    static GameObject Button(GameObject parent, string name, Action click, bool active = true)
    {
        // Buttons are not added to ui, so State does not list them; S_on and S_Off are added by
        // hand in Menu.
        GameObject g = Make(name, parent, null, active);
        // The key is the method's name, so menu.SoundOn is filed under SoundOn, the word typed to
        // click it.
        if (!buttons.ContainsKey(click.Method.Name)) buttons[click.Method.Name] = new List<KeyValuePair<GameObject, Action>>();
        buttons[click.Method.Name].Add(new KeyValuePair<GameObject, Action>(g, click));
        return g;
    }

    static void Clear()
    {
        // Each builder starts here, because Engine.Load destroys the old scene's objects and these
        // lists would otherwise still hold them.
        ui.Clear();
        cars.Clear();
        levelButtons.Clear();
        buttons.Clear();
    }

    static void Menu()
    {
        Clear();
        Main_Menu menu = Make("Main_Menu").AddComponent<Main_Menu>();
        GameObject canvas = Make("Canvas");
        // Only LoadingStart starts shown. Every other panel starts inactive, along with the
        // buttons under it.
        menu.LoadingStart = Panel(canvas, "LoadingStart", true);
        menu.MainPanel = Panel(canvas, "MainPanel", false);
        menu.Money = Label(menu.MainPanel, "Money");
        Button(menu.MainPanel, "Play", menu.Play);
        Button(menu.MainPanel, "Setting", menu.Setting);
        Button(menu.MainPanel, "PP", menu.PP);
        Button(menu.MainPanel, "Rateus", menu.Rateus);
        menu.CarSelectionPanel = Panel(canvas, "CarSelectionPanel", false);
        Button(menu.CarSelectionPanel, "PlayerCars", menu.PlayerCars);
        Button(menu.CarSelectionPanel, "EnemyCars", menu.EnemyCars);
        Button(menu.CarSelectionPanel, "CSB", menu.CSB);
        Button(menu.CarSelectionPanel, "CSNext", menu.CSNext);
        menu.levelselectionpanel = Panel(canvas, "levelselectionpanel", false);
        Button(menu.levelselectionpanel, "LSB", menu.LSB);
        // Level buttons are named 1 to 10 and go into neither ui nor buttons; Host.Level reaches
        // them by index. The locks come from Range(2, 9), which yields 2 to 10, so Lock2 to Lock10
        // are named for the level they cover, and all start active.
        for (int i = 1; i <= 10; i++) levelButtons.Add(Make(i.ToString(), menu.levelselectionpanel));
        // Locks[i] covers level button i + 2.
        menu.Locks = Enumerable.Range(2, 9).Select(i => Panel(menu.levelselectionpanel, "Lock" + i, true)).ToArray();
        menu.OptionPanel = Panel(canvas, "OptionPanel", false);
        menu.S_on = Button(menu.OptionPanel, "S_on", menu.SoundOn);
        // Of the two sound buttons, S_on starts shown and S_Off starts inactive.
        menu.S_Off = Button(menu.OptionPanel, "S_Off", menu.SoundOff, false);
        ui.Add(menu.S_on);
        ui.Add(menu.S_Off);
        Button(menu.OptionPanel, "S_close", menu.S_close);
        menu.rateuspanel = Panel(canvas, "rateuspanel", false);
        menu.loadingFinal = Panel(canvas, "loadingFinal", false);
        // The showroom cars start inactive and untagged, the player's at x = -3 and the opponent's
        // at x = 3. They are listed in cars so State shows whichever are active.
        menu.Pcars = Enumerable.Range(1, 4).Select(i => Make("Pcar" + i, null, null, false, new Vector3(-3, 0, 0))).ToArray();
        menu.Ecars = Enumerable.Range(1, 4).Select(i => Make("Ecar" + i, null, null, false, new Vector3(3, 0, 0))).ToArray();
        cars.AddRange(menu.Pcars.Concat(menu.Ecars));
        menu.b1 = Make("b1").AddComponent<AudioSource>();
        menu.b2 = Make("b2").AddComponent<AudioSource>();
        menu.w1 = Make("w1").AddComponent<AudioSource>();
        Make("EventSystem").AddComponent<EventSystem>();
        GameObject music = Make("Music");
        music.AddComponent<Music>();
        music.AddComponent<AudioSource>();
    }

    static void Race()
    {
        Clear();
        Level_Manager manager = Make("Level_Manager").AddComponent<Level_Manager>();
        GameObject canvas = Make("Canvas");
        // Panels holds HUD, PausePanel, CompletePanel and FailPanel at indices 0 to 3, and only
        // HUD starts shown.
        manager.Panels = new[] { Panel(canvas, "HUD", true), Panel(canvas, "PausePanel", false), Panel(canvas, "CompletePanel", false), Panel(canvas, "FailPanel", false) };
        Button(manager.Panels[0], "Pause", manager.Pause);
        Button(manager.Panels[1], "Resume", manager.Resume);
        // Skip(1) leaves out HUD, so Restart and Home each get three buttons, on the pause,
        // complete and fail panels.
        foreach (GameObject panel in manager.Panels.Skip(1))
        {
            Button(panel, "Restart", manager.Restart);
            Button(panel, "Home", manager.Home);
        }
        manager.Startimage = Label(canvas, "Startimage");
        // All ten level objects start inactive.
        manager.Levels = Enumerable.Range(1, 10).Select(i => Make("Level" + i, null, null, false)).ToArray();
        // The camera is tagged MainCamera and placed at (0, 5, -10).
        GameObject camera = Make("Main Camera", null, "MainCamera", true, new Vector3(0, 5, -10));
        camera.AddComponent<Camera>();
        camera.AddComponent<RG_RotateAround>();

        // Player cars PCar1 to PCar4 sit at x = -3 and opponents ECar1 to ECar4 at x = 3, all
        // active.
        manager.Pcars = Enumerable.Range(1, 4).Select(i => Car("PCar" + i, true)).ToArray();
        manager.Ecars = Enumerable.Range(1, 4).Select(i => Car("ECar" + i, false)).ToArray();
        // ChainStart, tagged Start, sits at (-2, 0.5, 0). ChainEnd, tagged End, mirrors it at x =
        // 2.
        Make("ChainStart", null, "Start", true, new Vector3(-2, 0.5f, 0)).AddComponent<MeshRenderer>();
        GameObject sparks = Make("Sparks", null, null, false);
        for (int i = 1; i <= 5; i++)
        {
            // The links sit 0.6 apart: i = 1 to 5 gives x = -1.4, -0.8, -0.2, 0.4 and 1.0, between
            // the chain's ends.
            GameObject link = Make("Link" + i, null, null, true, new Vector3(-2 + i * 0.6f, 0.5f, 0));
            // Link1's CharacterJoint is the first one Host's snap command finds; after it breaks,
            // Link2's is next.
            link.AddComponent<CharacterJoint>();
            // All five links share one inactive Sparks object.
            link.AddComponent<OnJointBreaks>().Sparks = sparks;
            link.AddComponent<UltimateRopeLink>();
        }
        GameObject end = Make("ChainEnd", null, "End", true, new Vector3(2, 0.5f, 0));
        end.AddComponent<MeshRenderer>();
        // ChainEnd's HingeJoint is also a Joint, but snap searches only for CharacterJoint, so
        // snap never picks it.
        end.AddComponent<HingeJoint>();
        // PD1 and PD2 are kinematic bodies at the chain's two ends, each tagged with its own name.
        Make("PD1", null, "PD1", true, new Vector3(-2, 0.5f, 0)).AddComponent<Rigidbody>().isKinematic = true;
        Make("PD2", null, "PD2", true, new Vector3(2, 0.5f, 0)).AddComponent<Rigidbody>().isKinematic = true;

        // Finish at z = 500 and SlowMo at z = 250 are the two triggers Host's enter command finds
        // by name.
        GameObject finish = Make("Finish", null, null, true, new Vector3(0, 0, 500));
        finish.AddComponent<BoxCollider>();
        finish.AddComponent<Level_Complete>();
        GameObject slowmo = Make("SlowMo", null, null, true, new Vector3(0, 0, 250));
        slowmo.AddComponent<BoxCollider>();
        slowmo.AddComponent<Camerangles>();
        // SlowMoCam is a child of SlowMo, so (8, 3, 0) is an offset and the camera lands at (8, 3,
        // 250).
        Make("SlowMoCam", slowmo, null, true, new Vector3(8, 3, 0)).AddComponent<Camera>();

        GameObject traffic = Make("Traffic", null, null, true, new Vector3(10, 0, 0));
        // The agent starts at (10, 0, 0) with speed 10 instead of its default 3.5.
        traffic.AddComponent<NavMeshAgent>().speed = 10;
        agentpetroling patrol = traffic.AddComponent<agentpetroling>();
        // The Select index numbers the waypoints Waypoint1 to Waypoint3 in the order of the
        // points.
        patrol.points = new[] { new Vector3(10, 0, 20), new Vector3(20, 0, 20), new Vector3(20, 0, 0) }
            .Select((p, i) => Make("Waypoint" + (i + 1), null, null, true, p).transform).ToArray();
        // Wheel1 to Wheel4 are children of Traffic, made at its position, so they move along with
        // it.
        patrol.Wheels = Enumerable.Range(1, 4).Select(i => Make("Wheel" + i, traffic)).ToArray();
        GameObject keyCar = Make("KeyCar", null, null, true, new Vector3(-10, 0, 0));
        keyCar.AddComponent<carcontroller>().speed = 5;
        // Example sits at (-10, 2, 5), above and ahead of KeyCar, and gets KeyCar as its target.
        Make("Example", null, null, true, new Vector3(-10, 2, 5)).AddComponent<example>().target = keyCar.transform;
    }

    // A chained car: the player's body collider is tagged Player; the hook's parts burst on a snap.
    static GameObject Car(string name, bool player)
    {
        // The tag is the name, such as PCar2, which Host's enter command matches by its PCar or
        // ECar prefix.
        GameObject car = Make(name, null, name, true, new Vector3(player ? -3 : 3, 0, 0));
        car.AddComponent<RCC_CarControllerV3>();
        // Only opponents get the AI controller.
        if (!player) car.AddComponent<RCC_AICarController>();
        car.AddComponent<Rigidbody>().mass = 1500;
        // Body has no offset, so it sits at the car's position.
        Make("Body", car, player ? "Player" : null).AddComponent<BoxCollider>();
        if (player)
        {
            PowerClutch clutch = car.AddComponent<PowerClutch>();
            // COM sits at the car's position. Startpos is 0.3 up and 0.2 forward of it, and
            // FinalCOM is 0.4 below it.
            clutch.COM = Make("COM", car).transform;
            clutch.Startpos = Make("Startpos", car, null, true, new Vector3(0, 0.3f, 0.2f)).transform;
            clutch.FinalCOM = Make("FinalCOM", car, null, true, new Vector3(0, -0.4f, 0)).transform;
        }
        // The hook sits one unit toward the middle. A player car at x = -3 gets it at (-2, 0.5,
        // 0), where ChainStart is. An opponent at x = 3 gets it at (2, 0.5, 0), where ChainEnd is.
        GameObject hook = Make("Hook", car, null, true, new Vector3(player ? 1 : -1, 0.5f, 0));
        if (player) hook.AddComponent<PCB>();
        else hook.AddComponent<ECB>();
        Make("HookPart1", hook).AddComponent<MeshFilter>();
        Make("HookPart2", hook).AddComponent<MeshFilter>();
        // Race cars go into cars so State lists them with their AI and braking status.
        cars.Add(car);
        return car;
    }
}
