// The start: does the engine's part. It builds the two scenes as the editor lays them out
// (Scenes.cs), runs 50 frames a second of game time, turns typed lines into clicks and physics
// events, and after each line prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class Host
{
    /// <summary>
    /// Reads typed lines until input ends. Blank lines are skipped, so every line passed on to Do
    /// has at least one word.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.WriteLine(State());
        for (string line; (line = Console.ReadLine()) != null;)
            if (line.Trim().Length > 0) Console.Write(Do(line));
    }

    public static void Start()
    {
        // Scenes is indexed by build index, so Load(0) runs Menu and Load(1) runs Race.
        Engine.Scenes = new Action[] { Menu, Race };
        Engine.Load(0);
    }

    // Runs one typed line; returns what it printed, then what the player sees.
    public static string Do(string line)
    {
        TextWriter console = Console.Out;
        StringWriter said = new StringWriter();
        // Everything written to the console while the command runs goes into said, whether the
        // host, a script or an ad stub wrote it. Do returns that text instead of printing it.
        Console.SetOut(said);
        try
        {
            // A missing word such as w[1] or w[2] throws IndexOutOfRangeException. An unreadable
            // number or key name throws one of the other filtered exceptions. Each of these
            // becomes one line of the form cannot read. Exceptions inside scripts do not reach
            // here, since Engine.Call writes them to the error stream.
            Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine("cannot read: " + line);
        }
        finally
        {
            // This runs in finally, so even an exception the filter lets through leaves
            // Console.Out pointing at the real console.
            Console.SetOut(console);
        }
        // The command's own output comes first, then the state block. State already ends in a
        // newline, so the extra NewLine leaves a blank line between commands.
        return said + State() + Environment.NewLine;
    }

    static void Command(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                // Game time advances in frames of 0.02 s, so wait 1.5 runs 75 frames. Zero or
                // negative seconds run none. Engine.Frame still multiplies each step by
                // Time.timeScale.
                for (long i = (long)Math.Round(double.Parse(w[1], CultureInfo.InvariantCulture) * 50); i > 0; i--) Engine.Frame(0.02);
                break;
            case "Levels":
                Level(int.Parse(w[1]));
                break;
            case "enter":
                GameObject trigger = Engine.Find(w[1] == "finish" ? "Finish" : w[1] == "slowmo" ? "SlowMo" : "");
                // The car chosen is the first active one whose tag starts with PCar or ECar. In
                // the race, each car's tag is its name. In the menu nothing matches, because its
                // cars keep the default tag and start inactive.
                GameObject car = cars.FirstOrDefault(c => c.activeInHierarchy && c.tag.StartsWith(w[2] == "player" ? "PCar" : "ECar"));
                // Any third word other than player or opponent still matched an ECar above, so it
                // is rejected here. The cars carry no collider of their own, so First() picks the
                // Body child's BoxCollider.
                if (trigger == null || !trigger.activeInHierarchy || car == null || (w[2] != "player" && w[2] != "opponent")) Console.WriteLine("no such trigger or car here");
                else trigger.SendMessage("OnTriggerEnter", car.GetComponentsInChildren<Collider>().First());
                break;
            case "snap":
                // Setting breakForce to 0 does not remove the joint at once. The frame run at the
                // end of Command sees the 0, sends OnJointBreak to that link and drops the joint.
                // Each snap breaks only the first live CharacterJoint.
                CharacterJoint link = UnityEngine.Object.FindObjectOfType<CharacterJoint>();
                if (link == null) Console.WriteLine("no chain here");
                else link.breakForce = 0;
                break;
            case "hit":
                OnJointBreaks linkHit = UnityEngine.Object.FindObjectOfType<OnJointBreaks>();
                if (linkHit == null) Console.WriteLine("no chain here");
                else linkHit.gameObject.SendMessage("OnCollisionEnter", new Collision());
                break;
            case "axis":
                // The value stays until it is set again, so Input.GetAxis returns it on every
                // later frame.
                Engine.Axes[w[1]] = float.Parse(w[2], CultureInfo.InvariantCulture);
                break;
            case "key":
                // The name must match a KeyCode member exactly. Any third word other than on
                // releases the key.
                KeyCode key = Enum.Parse<KeyCode>(w[1]);
                if (w[2] == "on") Engine.Keys.Add(key);
                else Engine.Keys.Remove(key);
                break;
            case "show":
                GameObject g = Engine.Find(w[1]);
                Console.WriteLine(g == null ? "no " + w[1] : string.Format("{0}: {1}, at {2}, turned {3}", g.name,
                    g.activeInHierarchy ? "active" : "inactive", g.transform.position, g.transform.rotation.eulerAngles));
                break;
            default:
                // Any other first word is taken as a handler's method name, such as SoundOn, not
                // as a button's name.
                Click(w[0]);
                break;
        }
        // A click or an event is handled in a frame of its own, which ends with what it asked for.
        if (w[0] != "wait" && w[0] != "show") Engine.Frame(0.02);
    }

    // Clicks the first shown button with that handler.
    static void Click(string handler)
    {
        // When no button in the list is active, FirstOrDefault gives a default pair whose Value is
        // null. The pattern then fails and the last branch reports it.
        if (!buttons.TryGetValue(handler, out List<KeyValuePair<GameObject, Action>> list)) Console.WriteLine("no button " + handler + " here");
        else if (list.FirstOrDefault(b => b.Key.activeInHierarchy).Value is Action click) click();
        else Console.WriteLine(handler + " is not shown");
    }

    // Selects level button n and clicks it, unless its lock is up.
    static void Level(int n)
    {
        Main_Menu menu = UnityEngine.Object.FindObjectOfType<Main_Menu>();
        // Level n is levelButtons[n - 1]. A number outside 1 to 10, or any number outside the menu
        // scene, leaves the button null.
        GameObject button = menu != null && n >= 1 && n <= levelButtons.Count ? levelButtons[n - 1] : null;
        // Level 1 has no lock. For n of 2 or more the lock is Locks[n - 2]; for example, level 3
        // checks Locks[1], which is Lock3.
        if (button == null || !button.activeInHierarchy) Console.WriteLine("level button " + n + " is not shown");
        else if (n >= 2 && menu.Locks[n - 2].activeSelf) Console.WriteLine("level " + n + " is locked");
        else
        {
            // Levels is called with that button set as the EventSystem's current selection.
            EventSystem.current.SetSelectedGameObject(button);
            menu.Levels();
        }
    }

    static string State()
    {
        // Only objects registered in ui are listed, in build order. Those with a Text show its
        // text in quotes.
        IEnumerable<string> shown = ui.Where(g => g != null && g.activeInHierarchy)
            .Select(g => g.GetComponent<UnityEngine.UI.Text>() is UnityEngine.UI.Text t ? g.name + " \"" + t.text + "\"" : g.name);
        IEnumerable<string> carsShown = cars.Where(c => c.activeInHierarchy).Select(c =>
        {
            RCC_AICarController ai = c.GetComponent<RCC_AICarController>();
            RCC_CarControllerV3 controls = c.GetComponent<RCC_CarControllerV3>();
            // Only opponent cars have an AI controller, so only they show AI driving or AI
            // waiting.
            return c.name + (ai != null ? (ai.enabled ? " (AI driving)" : " (AI waiting)") : "")
                + (controls != null && controls.brakeInput > 0 ? " (braking)" : "");
        });
        // Prefs is a SortedDictionary, so saved values print in key order. Banners print in the
        // order they went up.
        return string.Format(CultureInfo.InvariantCulture, "scene {0}, time x{1}, audio {2}\nshown: {3}\ncars: {4}\nsaved: {5}\nbanners: {6}\n",
            Engine.activeScene, Time.timeScale, AudioListener.pause ? "paused" : "on", string.Join(", ", shown), string.Join(", ", carsShown),
            string.Join(" ", Engine.Prefs.Select(p => p.Key + "=" + p.Value)), string.Join(" ", admob.Admob.Instance().Banners));
    }
}
