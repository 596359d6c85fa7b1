/*
 * Plays the game end to end through Host, feeding it text commands such as button names, waits in
 * seconds, key and axis input, trigger entries, snap and hit. After each step the tests check
 * panels, saved PlayerPrefs, time scale, audio pause and scene objects. Every test begins with
 * Host.Start, directly or through StartRace, after the constructor has cleared the engine. Menu
 * and Manager search the scene again on each use, so they still work after a scene reload. Many
 * waits are paired so that an event is seen not to have happened yet, then to have happened a
 * moment later.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static and shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/DESIGN.md, played through the host's scenes, clicks and events.
public class JobTests
{
    /// <summary>
    /// xUnit builds a fresh instance for each test, so Engine.Reset runs before every test and
    /// clears the saved prefs, scene and time left by the previous one.
    /// </summary>
    public JobTests() { Engine.Reset(); }

    static string Do(string line) { return Host.Do(line); }
    /// <summary>
    /// This is a lookup on each access, not a cached field, so after a reload or a return to the
    /// menu it finds the new scene's object.
    /// </summary>
    static Main_Menu Menu { get { return Object.FindObjectOfType<Main_Menu>(); } }
    static Level_Manager Manager { get { return Object.FindObjectOfType<Level_Manager>(); } }

    // From the menu into level n's first frame, with the cars chosen by the clicks given.
    static void StartRace(int level, params string[] clicks)
    {
        // The 5 second wait reaches the main panel, which the loading test shows is up by 5
        // seconds. The final 4 seconds cover the loading screen, which is still on scene 0 at 3.5
        // seconds and on scene 1 by 4.5 seconds.
        Host.Start();
        Do("wait 5");
        Do("Play");
        foreach (string click in clicks) Do(click);
        Do("CSNext");
        Do("Levels " + level);
        Do("wait 4");
    }

    /// <summary>
    /// The panel's name is passed as the assertion message, so a failure reports which panel was in
    /// the wrong state.
    /// </summary>
    static void Shown(params GameObject[] panels) { Assert.All(panels, p => Assert.True(p.activeSelf, p.name)); }
    static void Hidden(params GameObject[] panels) { Assert.All(panels, p => Assert.False(p.activeSelf, p.name)); }

    [Fact]
    public void LoadingScreenGivesWayToMainPanelShowingXPs()
    {
        PlayerPrefs.SetInt("XPs", 2500);
        Host.Start();
        // At 3 seconds the loading screen is still up, and by 5 seconds the main panel has
        // replaced it.
        Do("wait 3");
        Shown(Menu.LoadingStart);
        Hidden(Menu.MainPanel);
        Do("wait 2");
        Shown(Menu.MainPanel);
        Hidden(Menu.LoadingStart);
        Assert.Equal("2500", Menu.Money.text);
    }

    [Fact]
    public void CarChoiceStartsAtCarOneAndCyclesOnBothSides()
    {
        Host.Start();
        Do("wait 5");
        Do("Play");
        Shown(Menu.Pcars[0], Menu.Ecars[0]);
        // The player car starts at 1, and four clicks step it through 2, 3, 4 and back to 1. After
        // each click exactly one car model is active, at index car minus one.
        foreach (int car in new[] { 2, 3, 4, 1 })
        {
            Do("PlayerCars");
            Assert.Equal(car, PlayerPrefs.GetInt("Player"));
            Assert.Equal(car - 1, System.Array.FindIndex(Menu.Pcars, c => c.activeSelf));
            Assert.Single(Menu.Pcars, c => c.activeSelf);
        }
        // Two enemy clicks from car 1 land on car 3, at index 2.
        Do("EnemyCars");
        Do("EnemyCars");
        Assert.Equal(3, PlayerPrefs.GetInt("Enemy"));
        Assert.Equal(2, System.Array.FindIndex(Menu.Ecars, c => c.activeSelf));
        Assert.Single(Menu.Ecars, c => c.activeSelf);
    }

    [Fact]
    public void MenuButtonsMoveBetweenPanelsAndOpenPages()
    {
        Host.Start();
        Do("wait 5");
        Do("Play");
        Do("CSNext");
        Shown(Menu.levelselectionpanel);
        Hidden(Menu.CarSelectionPanel);
        Do("LSB");
        Shown(Menu.CarSelectionPanel);
        Hidden(Menu.levelselectionpanel);
        Do("CSB");
        Shown(Menu.MainPanel);
        Hidden(Menu.CarSelectionPanel);
        Do("Setting");
        Shown(Menu.OptionPanel);
        Do("S_close");
        Hidden(Menu.OptionPanel);
        Assert.Contains("opens https://studio.example/p/privacy-policy.html", Do("PP"));
        Assert.Contains("opens https://play.google.com/store/apps/details?id=", Do("Rateus"));
    }

    [Fact]
    public void SoundToggleMutesAllAudioAndBack()
    {
        Host.Start();
        Do("wait 5");
        Do("Setting");
        // Clicking SoundOn stores Sound as 1, swaps the toggle images and pauses all audio.
        // SoundOff reverses all three.
        Do("SoundOn");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Shown(Menu.S_Off);
        Hidden(Menu.S_on);
        Assert.True(AudioListener.pause);
        Do("SoundOff");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Shown(Menu.S_on);
        Hidden(Menu.S_Off);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void SavedLevelsLiftTheirLocks()
    {
        PlayerPrefs.SetInt("Level1", 1);
        PlayerPrefs.SetInt("Level2", 1);
        Host.Start();
        Do("wait 1");
        // A saved key LevelN lifts the lock at index N minus 1, so Level1 and Level2 open locks 0
        // and 1 and leave lock 2 in place.
        Hidden(Menu.Locks[0], Menu.Locks[1]);
        Shown(Menu.Locks[2]);
    }

    [Fact]
    public void LevelStartsWithOnlyItsLevelAndTheChosenCars()
    {
        PlayerPrefs.SetInt("Level2", 1);
        Host.Start();
        Do("wait 5");
        Do("Play");
        Do("PlayerCars");
        Do("EnemyCars");
        Do("EnemyCars");
        Do("CSNext");
        // The choices above give player car 2 and enemy car 3. Level 2 is saved before level 3 is
        // picked.
        Do("Levels 3");
        Shown(Menu.loadingFinal);
        // A click on empty space during the wait clears the selection.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        Do("wait 3.5");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Do("wait 1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // Of each list only the chosen item is active: Level3, PCar2 and ECar3.
        Assert.Equal(new[] { "Level3" }, Manager.Levels.Where(l => l.activeSelf).Select(l => l.name));
        Assert.Equal(new[] { "PCar2" }, Manager.Pcars.Where(c => c.activeSelf).Select(c => c.name));
        Assert.Equal(new[] { "ECar3" }, Manager.Ecars.Where(c => c.activeSelf).Select(c => c.name));
    }

    [Fact]
    public void CountdownShowsEachStepThenTheAIDrives()
    {
        StartRace(1);
        UnityEngine.UI.Text image = Manager.Startimage;
        RCC_AICarController ai = Object.FindObjectOfType<RCC_AICarController>();
        // Counting from the level's first frame, the countdown text is empty at 1.5 seconds and
        // reads "Start Your Engines" at 4. It then shows 3, 2 and 1 at 5, 6 and 7 seconds, and Go!
        // at 8 seconds along with panel 0.
        Do("wait 1.5");
        Assert.Equal("", image.text);
        Hidden(Manager.Panels[0]);
        foreach (string step in new[] { "Start Your Engines", "3", "2", "1" })
        {
            Do(step.Length > 1 ? "wait 2.5" : "wait 1");
            Assert.Equal(step, image.text);
            Assert.False(ai.enabled);
        }
        Do("wait 1");
        Assert.Equal("Go!", image.text);
        Shown(Manager.Panels[0]);
        Assert.False(ai.enabled);
        // By 9 seconds the AI is driving and the countdown text object is gone, which is why other
        // tests wait 9.5 seconds to be in a live race.
        Do("wait 1");
        Assert.True(ai.enabled);
        Assert.True(image == null);
    }

    [Fact]
    public void PlayerFinishingLevelNineCompletesItOpponentDoesNot()
    {
        PlayerPrefs.SetInt("Level8", 1);
        PlayerPrefs.SetInt("XPs", 500);
        StartRace(9);
        Do("wait 9.5");
        Do("enter finish opponent");
        Do("wait 9");
        Hidden(Manager.Panels[2]);
        RCC_CarControllerV3 opponent = Object.FindObjectOfType<RCC_AICarController>().GetComponent<RCC_CarControllerV3>();
        // Text printed by the host is collected so that ads can be counted. Half a second after
        // the player crosses, the opponent's brakeInput is 1, and by 1.5 seconds its AI controller
        // is removed.
        string said = Do("enter finish player") + Do("wait 0.5");
        Assert.Equal(1, opponent.brakeInput);
        said += Do("wait 1");
        Assert.Null(Object.FindObjectOfType<RCC_AICarController>());
        // The win panel is still hidden 7.5 seconds after the finish and shown by 8.5 seconds.
        said += Do("wait 6");
        Hidden(Manager.Panels[2]);
        said += Do("wait 1");
        Shown(Manager.Panels[2]);
        // Finishing level 9 saves Level9 and raises XPs from 500 to 9500, a gain of 9000. An
        // opponent crossing first changes neither.
        Assert.Equal(1, PlayerPrefs.GetInt("Level9"));
        Assert.Equal(9500, PlayerPrefs.GetInt("XPs"));
        // Exactly one printed line contains " shows ", meaning one ad over the whole finish
        // sequence.
        Assert.Single(said.Split('\n'), l => l.Contains(" shows "));
    }

    [Fact]
    public void NoAdsSavedShowsNoInterstitialAtTheFinish()
    {
        // With Ads saved as 1 the win panel still appears, but nothing printed in the 9 seconds
        // after the finish contains " shows ".
        PlayerPrefs.SetInt("Ads", 1);
        StartRace(1);
        Do("wait 9.5");
        string said = Do("enter finish player") + Do("wait 9");
        Shown(Manager.Panels[2]);
        Assert.DoesNotContain(" shows ", said);
    }

    [Fact]
    public void ChainSnapThrowsTheCarsBurstsTheHooksAndFails()
    {
        StartRace(1);
        Do("wait 9.5");
        Transform player = GameObject.FindGameObjectWithTag("PCar1").transform;
        float height = player.position.y;
        // The mesh parts of both chain ends are gathered before the snap, because the snap removes
        // the PCB and ECB objects that hold them.
        MeshFilter[] parts = Object.FindObjectOfType<PCB>().GetComponentsInChildren<MeshFilter>()
            .Concat(Object.FindObjectOfType<ECB>().GetComponentsInChildren<MeshFilter>()).ToArray();
        Do("snap");
        Do("wait 0.1");
        Assert.True(player.position.y > height);
        Assert.Null(Object.FindObjectOfType<PCB>());
        Assert.Null(Object.FindObjectOfType<ECB>());
        // After the snap each part has no parent and a Rigidbody of its own, and no CharacterJoint
        // is left in the scene.
        Assert.All(parts, p => Assert.True(p.transform.parent == null && p.GetComponent<Rigidbody>() != null));
        Assert.Empty(Object.FindObjectsOfType<CharacterJoint>());
        // The fail panel is still hidden 4.9 seconds after the snap and shown by 6.4 seconds.
        Do("wait 4.8");
        Hidden(Manager.Panels[3]);
        Do("wait 1.5");
        Shown(Manager.Panels[3]);
    }

    [Fact]
    public void SnapAfterTheFinishFailsNothing()
    {
        StartRace(1);
        Do("wait 9.5");
        Do("enter finish player");
        Do("wait 1");
        // A snap one second after the player finishes leaves the win panel up, and the fail panel
        // is still hidden 10 seconds later.
        Do("snap");
        Do("wait 10");
        Shown(Manager.Panels[2]);
        Hidden(Manager.Panels[3]);
    }

    [Fact]
    public void LinkCollisionSparks()
    {
        StartRace(1);
        // No Sparks clone exists before the hit, and an active one exists right after it.
        Assert.Null(Engine.Find("Sparks(Clone)"));
        Do("hit");
        Assert.True(Engine.Find("Sparks(Clone)").activeSelf);
    }

    [Fact]
    public void SlowMotionHalvesTimeAndWatchesThePlayerForThreeSeconds()
    {
        StartRace(1);
        Do("wait 9.5");
        Camera camera = Engine.Find("SlowMoCam").GetComponent<Camera>();
        Quaternion before = camera.transform.rotation;
        // Entering the slow motion trigger at once sets time scale to 0.5, enables SlowMoCam and
        // turns it toward the player.
        Do("enter slowmo player");
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(camera.enabled);
        Assert.True(Quaternion.Angle(before, camera.transform.rotation) > 1);
        // Half speed still holds at 2.5 seconds. By 3.5 seconds time scale is back to 1 and the
        // SlowMo object is gone.
        Do("wait 2.5");
        Assert.Equal(0.5f, Time.timeScale);
        Do("wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Engine.Find("SlowMo"));
    }

    [Fact]
    public void PauseResumeRestartAndHome()
    {
        PlayerPrefs.SetInt("Level1", 1);
        PlayerPrefs.SetInt("XPs", 3000);
        StartRace(2);
        Do("wait 9.5");
        // Pause sets time scale to 0.001, not 0, and pauses audio. Resume sets 1 and unpauses.
        Do("Pause");
        Shown(Manager.Panels[1]);
        Assert.Equal(0.001f, Time.timeScale);
        Assert.True(AudioListener.pause);
        Do("Resume");
        Hidden(Manager.Panels[1]);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
        Level_Manager first = Manager;
        Do("Pause");
        Do("Restart");
        // The manager taken before Restart compares equal to null afterwards, and time scale is
        // back to 1 in the reloaded level, with level 2 and the countdown text showing again.
        Assert.True(first == null);
        Assert.Equal(1f, Time.timeScale);
        Shown(Manager.Levels[1], Manager.Startimage.gameObject);
        Do("wait 9.5");
        Do("Pause");
        Do("Home");
        // After Home the menu is back within 5 seconds with a single Music object, the saved XPs,
        // level 1 unlocked and audio playing.
        Do("wait 5");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Single(Object.FindObjectsOfType<Music>());
        Assert.Equal("3000", Menu.Money.text);
        Hidden(Menu.Locks[0]);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void ResumeKeepsAudioMutedWhenTheMenuToggleWas()
    {
        Host.Start();
        Do("wait 5");
        Do("Setting");
        Do("SoundOn");
        Do("S_close");
        Do("Play");
        Do("CSNext");
        Do("Levels 1");
        // The 13.5 seconds match StartRace's 4 seconds plus 9.5, ending in a live race. Resume
        // then leaves audio paused because Sound is still 1.
        Do("wait 13.5");
        Do("Pause");
        Do("Resume");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void PowerClutchMovesTheCentreOfMassAfterTwelveToFifteenSeconds()
    {
        StartRace(1);
        PowerClutch clutch = Object.FindObjectOfType<PowerClutch>();
        Assert.Equal(clutch.Startpos.position, clutch.COM.position);
        // The centre of mass is still at Startpos at 11.5 seconds and at FinalCOM by 15.5 seconds.
        Do("wait 11.5");
        Assert.Equal(clutch.Startpos.position, clutch.COM.position);
        Do("wait 4");
        Assert.Equal(clutch.FinalCOM.position, clutch.COM.position);
    }

    [Fact]
    public void TrafficCarDrivesItsWaypointsRoundWithWheelsSpinning()
    {
        StartRace(1);
        agentpetroling patrol = Object.FindObjectOfType<agentpetroling>();
        NavMeshAgent agent = patrol.GetComponent<NavMeshAgent>();
        // The destination is points[2] at 4 seconds and points[1] at 7.5 seconds, and a front
        // wheel turns more than a degree in 0.02 seconds.
        Do("wait 4");
        Assert.Equal(patrol.points[2].position, agent.destination);
        Do("wait 3.5");
        Assert.Equal(patrol.points[1].position, agent.destination);
        Quaternion wheel = patrol.Wheels[0].transform.rotation;
        Do("wait 0.02");
        Assert.True(Quaternion.Angle(wheel, patrol.Wheels[0].transform.rotation) > 1);
    }

    [Fact]
    public void KeyboardCarMovesAndTurns()
    {
        StartRace(1);
        Transform car = Engine.Find("KeyCar").transform;
        // Full forward input for 1 second moves the car to about 5 on z. Holding the right arrow
        // for half a second turns it roughly 90 degrees.
        Do("axis Vertical 1");
        Do("wait 1");
        Do("axis Vertical 0");
        Assert.InRange(car.position.z, 4.5f, 5.5f);
        Do("key RightArrow on");
        Do("wait 0.5");
        Do("key RightArrow off");
        Assert.InRange(car.rotation.eulerAngles.y, 85f, 100f);
    }

    [Fact]
    public void ExampleTurnsTowardItsTargetAtTenDegreesASecond()
    {
        StartRace(1);
        Transform turner = Engine.Find("Example").transform;
        Do("key RightArrow on");
        // One second at ten degrees a second gives about 10 degrees, and the 9 to 10.5 range
        // allows for frame steps.
        Do("wait 1");
        Assert.InRange(Quaternion.Angle(Quaternion.identity, turner.rotation), 9f, 10.5f);
    }
}
