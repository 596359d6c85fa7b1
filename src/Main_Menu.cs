/*
 * Runs the menu scene and hands the player's choices to the race scene through PlayerPrefs. A
 * timed loading screen gives way to the main panel, Play opens car selection where PlayerCars and
 * EnemyCars write Player and Enemy, and CSNext opens level selection. A level button calls Levels,
 * whose Loadlevels stores Level and loads build index 1. Start hides the lock of each completed
 * level, and Update shows XPs and mirrors the Sound key every frame. Banners "LN", "CS" and "FL"
 * are swapped as panels change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using StartApp;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Main_Menu : MonoBehaviour {

    public GameObject MainPanel;
    public GameObject CarSelectionPanel;
    public GameObject LoadingStart;
    public GameObject loadingFinal;
    public GameObject rateuspanel;
    public GameObject levelselectionpanel;
    public GameObject OptionPanel;
    /// <summary>
    /// Locks[i] is hidden when the key Level(i+1) is 1; only the first nine are checked.
    /// </summary>
    public GameObject[] Locks;
    public AudioSource b1;
    public AudioSource b2;
    public AudioSource w1;
    bool loading;
    public UnityEngine.UI.Text Money;
    public bool s;
    public GameObject S_on;
    public GameObject S_Off;
    /// <summary>
    /// True while the Sound key is 1, the value on which Music pauses all audio; Level_Manager
    /// reads it after the menu is gone.
    /// </summary>
    public static bool Sound;
    public bool temp;
    /// <summary>
    /// Holds the car the next click will show, not the one shown now; Ecarno does the same for the
    /// opponent.
    /// </summary>
    public int carno;
    public int Ecarno;
    public GameObject[] Pcars;
    public GameObject[] Ecars;

    /// <summary>
    /// Seconds left on the loading screen, counted down in Update.
    /// </summary>
    public float LT = 4;

    // Use this for initialization
    void Start () {
        loading = true;
        carno = 2;
        Ecarno = 2;
        // Completing level N in Level_Manager writes LevelN, so after clearing level 3 Locks[2] is
        // hidden here.
        if (PlayerPrefs.GetInt("Level1") == 1)
        {
            Locks[0].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level2") == 1)
        {
            Locks[1].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level3") == 1)
        {
            Locks[2].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level4") == 1)
        {
            Locks[3].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level5") == 1)
        {
            Locks[4].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level6") == 1)
        {
            Locks[5].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level7") == 1)
        {
            Locks[6].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level8") == 1)
        {
            Locks[7].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Level9") == 1)
        {
            Locks[8].SetActive(false);
        }

        StartAppWrapper.init();
        StartAppWrapper.loadAd();
        StartAppWrapper.showSplash();
        admob.Admob.Instance().initAdmob("YOUR_ADMOB_BANNER_ID", "YOUR_ADMOB_INTERSTITIAL_ID");
        admob.Admob.Instance().loadInterstitial();
        // The "LN" banner is removed by Play and Setting and shown again by CSB and S_close.
        if (PlayerPrefs.GetInt("Ads") != 1)
        {
            admob.Admob.Instance().showBannerRelative(admob.AdSize.MediumRectangle, admob.AdPosition.BOTTOM_LEFT, 0, "LN");
        }
    }

    // Update is called once per frame
    void Update () {
        // Uses scaled time, so with the default 4 the swap happens on the first frame after about
        // 4 seconds.
        LT -= Time.deltaTime;

        // loading makes the panel swap happen only once.
        if (LT < 0 && loading)
        {
            LoadingStart.SetActive(false);
            MainPanel.SetActive(true);
           
            loading = false;
        }

        // Reads 0 until some level has paid XPs.
        Money.text = string.Empty + PlayerPrefs.GetInt("XPs");

        // Rewritten every frame, so a Sound change made anywhere shows on the next frame.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            S_Off.SetActive(true);
            S_on.SetActive(false);
            Sound = true;
        }
        else
        {
            S_Off.SetActive(false);
            S_on.SetActive(true);
            Sound = false;
        }
    }
    
    

    #region Button Click Functions
    /// <summary>
    /// Banner "CS" replaces "LN" while cars are chosen; Levels and CSB remove it later.
    /// </summary>
    public void Play()
    {
        admob.Admob.Instance().removeBanner("LN");
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0, "CS");

        MainPanel.SetActive(false);
        CarSelectionPanel.SetActive(true);
        // Resets both choices to car 1 to match the cars shown below, and both pickers to move
        // to car 2 next.
        PlayerPrefs.SetInt("Player", 1);
        PlayerPrefs.SetInt("Enemy", 1);
        carno = 2;
        Ecarno = 2;
        Pcars[0].SetActive(true);
        Pcars[1].SetActive(false);
        Pcars[2].SetActive(false);
        Pcars[3].SetActive(false);

        Ecars[0].SetActive(true);
        Ecars[1].SetActive(false);
        Ecars[2].SetActive(false);
        Ecars[3].SetActive(false);

    }
    /// <summary>
    /// Opens the privacy policy page in the browser.
    /// </summary>
    public void PP()
    {
        Application.OpenURL("https://studio.example/p/privacy-policy.html");

    }

    /// <summary>
    /// Cycles 1, 2, 3, 4, then back to 1; since Play sets carno to 2, clicks show cars 2, 3, 4 and
    /// 1 in turn. A carno outside 1 to 4 leaves everything unchanged.
    /// </summary>
    public void PlayerCars()
    {
        switch (carno)
        {
            case 1:
                Pcars[0].SetActive(true);
                Pcars[1].SetActive(false);
                Pcars[2].SetActive(false);
                Pcars[3].SetActive(false);
                PlayerPrefs.SetInt("Player", 1);
                carno=2;
                break;

            case 2:
                Pcars[0].SetActive(false);
                Pcars[1].SetActive(true);
                Pcars[2].SetActive(false);
                Pcars[3].SetActive(false);
                PlayerPrefs.SetInt("Player", 2);
                carno=3;
                break;
            case 3:
                Pcars[0].SetActive(false);
                Pcars[1].SetActive(false);
                Pcars[2].SetActive(true);
                Pcars[3].SetActive(false);
                PlayerPrefs.SetInt("Player", 3);
                carno=4;
                break;

            case 4:
                Pcars[0].SetActive(false);
                Pcars[1].SetActive(false);
                Pcars[2].SetActive(false);
                Pcars[3].SetActive(true);
                PlayerPrefs.SetInt("Player", 4);
                carno=1;
                break;
        }
    }
    /// <summary>
    /// Same cycle for the opponent, kept in Ecarno and the Enemy key.
    /// </summary>
    public void EnemyCars()
    {
        switch (Ecarno)
        {
            case 1:
                Ecars[0].SetActive(true);
                Ecars[1].SetActive(false);
                Ecars[2].SetActive(false);
                Ecars[3].SetActive(false);
                PlayerPrefs.SetInt("Enemy", 1);
                Ecarno = 2;
                break;

            case 2:
                Ecarno = 3;
                Ecars[0].SetActive(false);
                Ecars[1].SetActive(true);
                Ecars[2].SetActive(false);
                Ecars[3].SetActive(false);
                PlayerPrefs.SetInt("Enemy", 2);
                break;

            case 3:
                Ecarno = 4;
                Ecars[0].SetActive(false);
                Ecars[1].SetActive(false);
                Ecars[2].SetActive(true);
                Ecars[3].SetActive(false);
                PlayerPrefs.SetInt("Enemy", 3);
                break;
            case 4:
                Ecarno = 1;
                Ecars[0].SetActive(false);
                Ecars[1].SetActive(false);
                Ecars[2].SetActive(false);
                Ecars[3].SetActive(true);
                PlayerPrefs.SetInt("Enemy", 4);
                break;
        }
    }
    /// <summary>
    /// Returns from car selection to the main panel, swapping banner "CS" for "LN" and showing the
    /// AdMob interstitial if one is ready.
    /// </summary>
    public void CSB()
    {
        admob.Admob.Instance().removeBanner("CS");
        if (PlayerPrefs.GetInt("Ads") != 1)
        {
            admob.Admob.Instance().showBannerRelative(admob.AdSize.MediumRectangle, admob.AdPosition.BOTTOM_LEFT, 0, "LN");
        }

        CarSelectionPanel.SetActive(false);
        MainPanel.SetActive(true);
        b1.Play();
        if (PlayerPrefs.GetInt("Ads") != 1)
        {
            if (admob.Admob.Instance().isInterstitialReady())
            {
                admob.Admob.Instance().showInterstitial();
                admob.Admob.Instance().loadInterstitial();
            }
        }

    }
    /// <summary>
    /// Car choices are already saved, so moving on only swaps panels.
    /// </summary>
    public void CSNext()
    {
        CarSelectionPanel.SetActive(false);
        levelselectionpanel.SetActive(true);
        b1.Play();
    }
    /// <summary>
    /// Called by each level button. The "FL" banner and loading panel stay up through the 4-second
    /// wait in Loadlevels, and Level_Manager.Awake removes "FL" in the race scene.
    /// </summary>
    public void Levels()
    {
        admob.Admob.Instance().showBannerRelative(admob.AdSize.MediumRectangle, admob.AdPosition.MIDDLE_CENTER, 0, "FL");
        admob.Admob.Instance().removeBanner("CS");
        if (PlayerPrefs.GetInt("Ads") != 1)
        {
            if (admob.Admob.Instance().isInterstitialReady())
            {
                admob.Admob.Instance().showInterstitial();
                admob.Admob.Instance().loadInterstitial();
            }
        }

        loadingFinal.SetActive(true);
        StartCoroutine(Loadlevels());

    }
    /// <summary>
    /// The level button must be selected when it is clicked, and its name must be "1" to "10".
    /// </summary>
    IEnumerator Loadlevels()
    {
        // Read before the wait, as a click elsewhere during it clears the selection.
        string level = EventSystem.current.currentSelectedGameObject.name;
        yield return new WaitForSeconds(4f);

        SceneManager.LoadScene(1);

        // Set after LoadScene yet still before the new scene's Awake runs, because the load
        // completes after this frame.
        PlayerPrefs.SetString("Level", level);
    }
    /// <summary>
    /// Returns from level selection to car selection, keeping the saved choices.
    /// </summary>
    public void LSB()
    {
        if (PlayerPrefs.GetInt("Ads") != 1)
        {
            if (admob.Admob.Instance().isInterstitialReady())
            {
                admob.Admob.Instance().showInterstitial();
                admob.Admob.Instance().loadInterstitial();
            }
        }

        b1.Play();
        levelselectionpanel.SetActive(false);
        CarSelectionPanel.SetActive(true);
    }
    /// <summary>
    /// The "LN" banner is hidden while options are open and returns through S_close.
    /// </summary>
    public void Setting()
    {
        OptionPanel.SetActive(true);
        admob.Admob.Instance().removeBanner("LN");
    }
    public void S_close()
    {
        OptionPanel.SetActive(false);
        if (PlayerPrefs.GetInt("Ads") != 1 )
        {
            admob.Admob.Instance().showBannerRelative(admob.AdSize.MediumRectangle, admob.AdPosition.BOTTOM_LEFT, 0, "LN");
        }
    }
    /// <summary>
    /// Writes 1, the value on which Music pauses audio and Update shows S_Off.
    /// </summary>
    public void SoundOn()
    {
        PlayerPrefs.SetInt("Sound", 1);
        Sound = true;
    }
    /// <summary>
    /// Writes 0, which lets Music resume audio.
    /// </summary>
    public void SoundOff()
    {
        PlayerPrefs.SetInt("Sound", 0);
        Sound = false;

    }
    /// <summary>
    /// Opens the game's store page.
    /// </summary>
    public void Rateus()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.chained.car.highway.racer");
    }




    #endregion
}
