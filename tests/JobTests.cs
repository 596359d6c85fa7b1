using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static and shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/DESIGN.md, played through the host's scenes, clicks and events.
public class JobTests
{
    public JobTests() { Engine.Reset(); }

    static string Do(string line) { return Host.Do(line); }
    static Main_Menu Menu { get { return Object.FindObjectOfType<Main_Menu>(); } }
    static Level_Manager Manager { get { return Object.FindObjectOfType<Level_Manager>(); } }

    static void Shown(params GameObject[] panels) { Assert.All(panels, p => Assert.True(p.activeSelf, p.name)); }
    static void Hidden(params GameObject[] panels) { Assert.All(panels, p => Assert.False(p.activeSelf, p.name)); }

    [Fact]
    public void LoadingScreenGivesWayToMainPanelShowingXPs()
    {
        PlayerPrefs.SetInt("XPs", 2500);
        Host.Start();
        Do("wait 3");
        Shown(Menu.LoadingStart);
        Hidden(Menu.MainPanel);
        Do("wait 2");
        Shown(Menu.MainPanel);
        Hidden(Menu.LoadingStart);
        Assert.Equal("2500", Menu.Money.text);
    }
}
