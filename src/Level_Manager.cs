/*
 * Runs one race scene from countdown to result. Awake reads the PlayerPrefs keys Level, Player and
 * Enemy to activate one level and one car per side, and Start finds those cars, begins the
 * startpoint countdown and prepares the ad services. Update watches the static Fail flag, which
 * OnJointBreaks sets when a joint breaks, and starts Failed once. The Level_Complete trigger
 * starts Complete, which clears canFail so a later failure is ignored and does nothing once Fail
 * is set. Pause, Resume, Restart and Home are button handlers sharing the Sound, Ads and banner
 * state.
 */
using UnityEngine;
using System.Collections;
using StartApp;
using Heyzap;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class Level_Manager : MonoBehaviour {
    /// <summary>
    /// Indexes as used here: 0 is shown at "Go!" and hidden at the start and at either result, 1
    /// belongs to Pause and Resume, 2 to Complete and 3 to Failed.
    /// </summary>
    public GameObject[] Panels;
    RG_RotateAround Camrotate;
    Rigidbody player;
    Rigidbody Opponent;
    /// <summary>
    /// Static, so it outlives a scene reload; Start clears it again.
    /// </summary>
    public static bool Fail;
    bool canFail;
    public GameObject[] Levels;
    public GameObject[] Pcars;
    public GameObject[] Ecars;
    bool brakeOpponent;
    /// <summary>
    /// Each allows one interstitial per scene load, from Failed and Complete respectively.
    /// </summary>
    bool failAd;
    bool completeAd;
    /// <summary>
    /// Set when level 8 is completed; this class never clears it.
    /// </summary>
    public static bool Rate;
    public UnityEngine.UI.Text Startimage;
    /// <summary>
    /// Runs before Start, so the chosen level and cars are already active when Start's
    /// FindObjectOfType lookups run, as those skip inactive objects.
    /// </summary>
    void Awake()
    {
        // Drops the banners Main_Menu shows for level and car selection, which would otherwise
        // stay up into the race.
        admob.Admob.Instance().removeBanner("FL");
        admob.Admob.Instance().removeBanner("CS");

        failAd = true;
        completeAd = true;
        // Level holds the name of the level button clicked in Main_Menu; "5" activates Levels[4],
        // and any value other than "1" to "10" activates none.
        if (PlayerPrefs.GetString("Level") == "1")
        {
            Levels[0].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "2")
        {
            Levels[1].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "3")
        {
            Levels[2].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "4")
        {
            Levels[3].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "5")
        {
            Levels[4].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "6")
        {
            Levels[5].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "7")
        {
            Levels[6].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "8")
        {
            Levels[7].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "9")
        {
            Levels[8].SetActive(true);
        }
        if (PlayerPrefs.GetString("Level") == "10")
        {
            Levels[9].SetActive(true);
        }
        
        // FindGameObjectWithTag returns only active objects, so all eight tagged cars must start
        // active in the scene; tag number N fills index N-1.
        Pcars[0] = GameObject.FindGameObjectWithTag("PCar1");
        Pcars[1] = GameObject.FindGameObjectWithTag("PCar2");
        Pcars[2] = GameObject.FindGameObjectWithTag("PCar3");
        Pcars[3] = GameObject.FindGameObjectWithTag("PCar4");

        Ecars[0] = GameObject.FindGameObjectWithTag("ECar1");
        Ecars[1] = GameObject.FindGameObjectWithTag("ECar2");
        Ecars[2] = GameObject.FindGameObjectWithTag("ECar3");
        Ecars[3] = GameObject.FindGameObjectWithTag("ECar4");
        // Every car is switched off first, so a Player or Enemy value outside 1 to 4, such as 0
        // for a key never set, leaves that side with no active car.
        foreach (GameObject p in Pcars)
        {
            p.SetActive(false);
        }
        foreach (GameObject p in Ecars)
        {
            p.SetActive(false);
        }
        // Player value N leaves only Pcars[N-1] active; for example 3 keeps Pcars[2].
        if (PlayerPrefs.GetInt("Player") == 1)
        {
            Pcars[0].SetActive(true);
            Pcars[1].SetActive(false);
            Pcars[2].SetActive(false);
            Pcars[3].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Player") == 2)
        {
            Pcars[0].SetActive(false);
            Pcars[1].SetActive(true);
            Pcars[2].SetActive(false);
            Pcars[3].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Player") == 3)
        {
            Pcars[0].SetActive(false);
            Pcars[1].SetActive(false);
            Pcars[2].SetActive(true);
            Pcars[3].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Player") == 4)
        {
            Pcars[0].SetActive(false);
            Pcars[1].SetActive(false);
            Pcars[2].SetActive(false);
            Pcars[3].SetActive(true);
        }

        // Enemy picks from Ecars the same way.
        if (PlayerPrefs.GetInt("Enemy") == 1)
        {
            Ecars[0].SetActive(true);
            Ecars[1].SetActive(false);
            Ecars[2].SetActive(false);
            Ecars[3].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Enemy") == 2)
        {
            Ecars[0].SetActive(false);
            Ecars[1].SetActive(true);
            Ecars[2].SetActive(false);
            Ecars[3].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Enemy") == 3)
        {
            Ecars[0].SetActive(false);
            Ecars[1].SetActive(false);
            Ecars[2].SetActive(true);
            Ecars[3].SetActive(false);
        }
        if (PlayerPrefs.GetInt("Enemy") == 4)
        {
            Ecars[0].SetActive(false);
            Ecars[1].SetActive(false);
            Ecars[2].SetActive(false);
            Ecars[3].SetActive(true);
        }
       
    }
    // Use this for initialization
    void Start ()
    {
        // Cleared here because a true value left from a failed run would otherwise start Failed
        // straight away after Restart.
        Fail = false;
        canFail = true;
        Camrotate = FindObjectOfType<RG_RotateAround>();
        // Kept off until startpoint turns it on for the countdown orbit.
        Camrotate.enabled = false;
        // Climbs from the PCB component to its RCC_CarControllerV3 parent, so PCB must sit inside
        // the active player car.
        player = FindObjectOfType<PCB>().GetComponentInParent<RCC_CarControllerV3>().gameObject.GetComponent<Rigidbody>();
        // The opponent is whichever object carries RCC_AICarController; Complete and Failed later
        // destroy that component.
        Opponent = FindObjectOfType<RCC_AICarController>().gameObject.GetComponent<Rigidbody>();
        // StartCoroutine runs startpoint up to its first yield at once, so the AI and Panels[0]
        // are off before the ad setup below.
        StartCoroutine(startpoint());

        // Each service loads its first ad here so Complete, Failed and Pause can show one later;
        // Home also uses this AdMob interstitial.
        admob.Admob.Instance().initAdmob("YOUR_ADMOB_BANNER_ID", "YOUR_ADMOB_INTERSTITIAL_ID");
        admob.Admob.Instance().loadInterstitial();

        StartAppWrapper.init();
        StartAppWrapper.loadAd();

        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        HZInterstitialAd.Fetch();

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
    }
	
	// Update is called once per frame
	void Update () {
        // canFail lets Failed start only once; Complete also clears it, so a link that breaks
        // after the finish cannot fail the race.
        if (Fail == true && canFail == true)
        {
            StartCoroutine(Failed());
            canFail = false;
        }

        // Keeps the opponent braking while Complete holds brakeOpponent set.
        if (brakeOpponent == true)
        {
            Opponent.GetComponent<RCC_CarControllerV3>().brakeInput = 1;
        }
    }
    /// <summary>
    /// Timeline in scaled seconds: blank text and a slow orbit until 3, "Start Your Engines" at 3,
    /// then "3", "2" and "1" at 5, 6 and 7, "Go!" with Panels[0] at 8, and the opponent's AI at 9.
    /// </summary>
    public IEnumerator startpoint()
    {
        Panels[0].SetActive(false);

        // With its AI off the opponent stays idle through the countdown.
        RCC_AICarController ai = FindObjectOfType<RCC_AICarController>();
        ai.enabled = false;
        Startimage.text = string.Empty;
        Camrotate.enabled = true;
        Camrotate.rotationSpeed = 2;
        yield return new WaitForSeconds(3);
        Startimage.text = "Start Your Engines";
        yield return new WaitForSeconds(2f);
        Startimage.text = "3";
        yield return new WaitForSeconds(1);
        Startimage.text = "2";
        yield return new WaitForSeconds(1);
        Startimage.text = "1";
        yield return new WaitForSeconds(1);
        Camrotate.enabled = false;
        Startimage.text = "Go!";
        Panels[0].SetActive(true);
        yield return new WaitForSeconds(1);

        // Raised after the countdown, so the orbits that Complete and Failed turn on later run at
        // speed 10.
        Camrotate.rotationSpeed = 10;
        ai.enabled = true;
        // Removes the text object, so nothing later may use Startimage.
        Destroy(Startimage.gameObject);
    }
    /// <summary>
    /// When Fail is already set the coroutine ends at once with no reward. Otherwise the opponent
    /// brakes from 0 s, loses its AI at 1 s and stops braking at 4 s, and the result panel, ad,
    /// banner and rewards come at 8 s.
    /// </summary>
    public IEnumerator Complete()
    {
        if (!Fail)
        {
            canFail=false;
            // Sound 1 makes Music pause all audio; Resume, Restart and Home decide whether to
            // clear it.
            PlayerPrefs.SetInt("Sound", 1);
            Panels[0].SetActive(false);
            Camrotate.enabled = true;
            brakeOpponent=true;
            yield return new WaitForSeconds(1);
            Destroy(Opponent.GetComponent<RCC_AICarController>());
            RCC_Customization.SetCustomizationMode(player.GetComponent<RCC_CarControllerV3>(), true);
            RCC_Customization.SetCustomizationMode(Opponent.GetComponent<RCC_CarControllerV3>(), true);
            Destroy(Opponent.gameObject.GetComponent<RCC_AICarController>());


            yield return new WaitForSeconds(3);
            brakeOpponent=false;
            yield return new WaitForSeconds(4);
            Panels[2].SetActive(true);
            // completeAd allows one ad per scene load, and Ads set to 1 turns these ads off.
            // Unity Ads is tried first, then Heyzap, then StartApp.
            if (completeAd && PlayerPrefs.GetInt("Ads") != 1)
            {
                if (Advertisement.IsReady())
                {
                    Advertisement.Show();
                }
                else if (HZInterstitialAd.IsAvailable())
                {
                    HZInterstitialAd.Show();
                    HZInterstitialAd.Fetch();
                }
                else
                {
                    StartAppWrapper.showAd();
                    StartAppWrapper.loadAd();
                }
                completeAd = false;
            }
            // Banner id "C" is removed again by Resume, Restart and Home.
            admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0, "C");
            // Completing level N sets the key LevelN, which Main_Menu uses to hide Locks[N-1], and
            // adds N×1000 XPs; for example, level 5 adds 5000 and level 9 adds 9000.
            if (PlayerPrefs.GetString("Level") == "1")
            {
                PlayerPrefs.SetInt("Level1", 1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 1000);
            }
            if (PlayerPrefs.GetString("Level") == "2")
            {
                PlayerPrefs.SetInt("Level2", 1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 2000);
            }
            if (PlayerPrefs.GetString("Level") == "3")
            {
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 3000);
                PlayerPrefs.SetInt("Level3", 1);
            }
            if (PlayerPrefs.GetString("Level") == "4")
            {
                PlayerPrefs.SetInt("Level4", 1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 4000);
            }
            if (PlayerPrefs.GetString("Level") == "5")
            {
                PlayerPrefs.SetInt("Level5", 1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 5000);
            }
            if (PlayerPrefs.GetString("Level") == "6")
            {
                PlayerPrefs.SetInt("Level6", 1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 6000);
            }
            if (PlayerPrefs.GetString("Level") == "7")
            {
                PlayerPrefs.SetInt("Level7", 1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 7000);
            }
            if (PlayerPrefs.GetString("Level") == "8")
            {
                // Rate is raised only on level 8.
                Rate = true;

                PlayerPrefs.SetInt("Level8", 1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 8000);
            }
            if (PlayerPrefs.GetString("Level") == "9")
            {

                PlayerPrefs.SetInt("Level9", 1);
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 9000);
            }
            // Level 10 adds XPs but writes no LevelN key.
            if (PlayerPrefs.GetString("Level") == "10")
            {
                PlayerPrefs.SetInt("XPs", PlayerPrefs.GetInt("XPs") + 10000);
            }
        }
    }
    /// <summary>
    /// Started once by Update when Fail is set. Audio is muted, Panels[0] hidden and the orbit
    /// started at 0 s, the opponent's AI is removed at 3 s, and Panels[3], one ad and banner "F"
    /// follow at 6 s.
    /// </summary>
    public IEnumerator Failed()
    {
        PlayerPrefs.SetInt("Sound", 1);
        Panels[0].SetActive(false);
        Camrotate.enabled = true;
        yield return new WaitForSeconds(3);

        Destroy(Opponent.gameObject.GetComponent<RCC_AICarController>());
        

        yield return new WaitForSeconds(3);
        Panels[3].SetActive(true);
        // Here Heyzap is tried before Unity Ads, then StartApp.
        if (failAd && PlayerPrefs.GetInt("Ads") != 1)
        {
            if (HZInterstitialAd.IsAvailable())
            {
                HZInterstitialAd.Show();
                HZInterstitialAd.Fetch();
            }
            else if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else
            {
                StartAppWrapper.showAd();
                StartAppWrapper.loadAd();
            }
            failAd = false;
        }

        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0, "F");

    }
    /// <summary>
    /// Shows an ad on every call while Ads is not 1, as no once-per-scene flag guards it.
    /// </summary>
    public void Pause()
    {
        if (PlayerPrefs.GetInt("Ads") != 1)
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else if (HZInterstitialAd.IsAvailable())
            {
                HZInterstitialAd.Show();
                HZInterstitialAd.Fetch();
            }
            else
            {
                StartAppWrapper.showAd();
                StartAppWrapper.loadAd();
            }
        }
        // A scale of 0.001 rather than 0 keeps time moving a thousand times slower, so a 3-second
        // WaitForSeconds in a running coroutine would take about 3000 real seconds.
        Time.timeScale = 0.001f;
            Panels[1].SetActive(true);
            PlayerPrefs.SetInt("Sound", 1);
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0, "P");

    }
    /// <summary>
    /// Main_Menu.Sound keeps its value from the menu, where true means the Sound key was 1; so
    /// audio is unmuted only when the player had sound on before the race.
    /// </summary>
    public void Resume()
    {
        Time.timeScale = 1;
        Panels[1].SetActive(false);
        if (PlayerPrefs.GetInt("Sound") == 1 && Main_Menu.Sound == false)
        {
            PlayerPrefs.SetInt("Sound", 0);

        }
        // Any of the three result or pause banners may be up, so all are removed.
        admob.Admob.Instance().removeBanner("C");
        admob.Admob.Instance().removeBanner("P");
        admob.Admob.Instance().removeBanner("F");

    }
    public void Restart()
    {
        // LoadScene completes after the current frame, so the lines below still run first.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        if (PlayerPrefs.GetInt("Sound") == 1 && Main_Menu.Sound == false)
        {
            PlayerPrefs.SetInt("Sound", 0);
            
        }
        // timeScale is global and outlasts the scene load, so it is reset here from Pause's 0.001
        // or the cutaway's 0.5.
        Time.timeScale = 1f;
        admob.Admob.Instance().removeBanner("C");
        admob.Admob.Instance().removeBanner("P");
        admob.Admob.Instance().removeBanner("F");
    }
    /// <summary>
    /// Loads build index 0 and, if Ads is not 1 and one is ready, shows the AdMob interstitial and
    /// loads the next.
    /// </summary>
    public void Home()
    {
        admob.Admob.Instance().removeBanner("C");
        admob.Admob.Instance().removeBanner("P");
        admob.Admob.Instance().removeBanner("F");
        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
        if (PlayerPrefs.GetInt("Sound") == 1 && Main_Menu.Sound == false)
        {
            PlayerPrefs.SetInt("Sound", 0);
        }
        if (PlayerPrefs.GetInt("Ads") != 1 && admob.Admob.Instance().isInterstitialReady())
        {
            admob.Admob.Instance().showInterstitial();
            admob.Admob.Instance().loadInterstitial();
        }
    }

}
