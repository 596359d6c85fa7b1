// Stand-ins for Unity's UI text, scene manager, event system and Unity Ads, with only the members the
// scripts call. Unity Ads has no network here: it is ready once initialized and prints the ad it shows.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // Loads at the end of the frame, so the caller's next lines still run.
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingLoad = sceneBuildIndex; }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
        void Awake() { current = this; }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        internal static bool ready;
        public static void Initialize(string gameId) { ready = true; }
        public static bool IsReady() { return ready; }
        public static void Show() { Console.WriteLine("Unity Ads shows a video ad"); }
    }
}
