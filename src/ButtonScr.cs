/*
 * Drives the menu scene's UI. Awake loads sprites and two AudioSources, and Start picks the
 * visible canvas panel from M.Scr, then fills the level grid and the garage. Every screen change
 * first sets M.Scr and then calls setScreen. Garage data is looked up by M.canNo in M.carVal and
 * M.carEng; a carVal above zero means the car is not owned and costs that many coins.
 * GarageCarValues resets the stat bars to zero so Update can grow them, and most button handlers
 * play the click sound only when M.setSound is true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonScr : MonoBehaviour
{
    /// <summary>
    /// Sprites are loaded once in Awake from Resources: the back* pair and star* pair mark unlocked
    /// versus locked level panels, the sound pair marks the sound toggle, and the play/buy pair
    /// marks the garage button.
    /// </summary>
    Sprite sAStar, sDStar, sABack, sDBack, sSoundOn, sSoundOff, sPlay, sBuy;

    public Canvas mCanvas;
    public GameObject Panel;

    // Garage
    public GameObject mGC_Value, mGC_Shop, mGC_Cost, mGC_Play, mDoNot;
    public GameObject mHS_Table2, mHS_Table4;
    public Text mGCCoin, mGC_TPlayer;
    public Transform mCamera;
    public Image mGCSound;

    /// <summary>
    /// Both sources are added to this GameObject in Awake. MusicBG loops and starts at once only if
    /// M.setSound is already true.
    /// </summary>
    AudioSource MusicClick, MusicBG;

    void Awake()
    {
        sABack = Resources.Load<Sprite>("Sprite/player_btn0");
        sDBack = Resources.Load<Sprite>("Sprite/player_btn1");
        sAStar = Resources.Load<Sprite>("Sprite/star");
        sDStar = Resources.Load<Sprite>("Sprite/star_gray");

        sSoundOn = Resources.Load<Sprite>("Sprite/on");
        sSoundOff = Resources.Load<Sprite>("Sprite/off");

        sPlay = Resources.Load<Sprite>("Sprite/play_btn");
        sBuy = Resources.Load<Sprite>("Sprite/buy");

        MusicClick = gameObject.AddComponent<AudioSource>();
        MusicClick.clip = (AudioClip)Resources.Load("Sound/click");

        MusicBG = gameObject.AddComponent<AudioSource>();
        MusicBG.clip = (AudioClip)Resources.Load("Sound/theme");
        MusicBG.loop = true;
        if (M.setSound)
        {
            MusicBG.Play();
        }
        M.Open();
    }
    void Start()
    {
        M.Start();
        setScreen();
        HomeScreen();
        // Runs after setScreen and HomeScreen. It zeroes the stat bars so Update animates them
        // from empty, and it fills coins, price and preview for the current M.canNo.
        GarageCarValues();
    }
    void setScreen()
    {
        // Canvas children are matched to screens by index: 0 for GAMEEXIT, 1 for GAMEMENU, 2 for
        // GAMEGARAGE. Any other value, such as GAMESPLASH, hides all three.
        mCanvas.gameObject.transform.GetChild(0).gameObject.SetActive(M.Scr == M.ScrGame.GAMEEXIT);
        mCanvas.gameObject.transform.GetChild(1).gameObject.SetActive(M.Scr == M.ScrGame.GAMEMENU);
        mCanvas.gameObject.transform.GetChild(2).gameObject.SetActive(M.Scr == M.ScrGame.GAMEGARAGE);
        mGC_Shop.SetActive(M.Scr == M.ScrGame.GAMEGARAGE);

        if (M.Scr == M.ScrGame.GAMESPLASH)
        {
            M.LoadFbFull(gameObject);
        }
        if (M.Scr == M.ScrGame.GAMEMENU)
        {
            M.ShowFbFull();
        }
        OnAnalytics();
        // Reset on every screen change, so the menu runs at normal speed whatever value timeScale
        // had before.
        Time.timeScale = 1;
    }

    public void Update()
    {
        if (M.Scr == M.ScrGame.GAMEGARAGE)
        {
            // Only while the screen is GAMEGARAGE, each stat bar grows by 0.05 per frame until it
            // reaches stat × 0.01. For example, a stat of 75 reaches 0.75 in 15 frames. A stat of
            // 73 stops at 0.75, because the check runs before the step. Image clamps fillAmount to
            // 0..1.
            if (M.carEng[M.canNo, 0] * 0.01f > mGC_Value.transform.GetChild(1).transform.GetChild(0).GetComponent<Image>().fillAmount)
                mGC_Value.transform.GetChild(1).transform.GetChild(0).GetComponent<Image>().fillAmount += 0.05f;

            if (M.carEng[M.canNo, 1] * 0.01f > mGC_Value.transform.GetChild(3).transform.GetChild(0).GetComponent<Image>().fillAmount)
                mGC_Value.transform.GetChild(3).transform.GetChild(0).GetComponent<Image>().fillAmount += 0.05f;

            if (M.carEng[M.canNo, 2] * 0.01f > mGC_Value.transform.GetChild(5).transform.GetChild(0).GetComponent<Image>().fillAmount)
                mGC_Value.transform.GetChild(5).transform.GetChild(0).GetComponent<Image>().fillAmount += 0.05f;

            if (M.carEng[M.canNo, 3] * 0.01f > mGC_Value.transform.GetChild(7).transform.GetChild(0).GetComponent<Image>().fillAmount)
                mGC_Value.transform.GetChild(7).transform.GetChild(0).GetComponent<Image>().fillAmount += 0.05f;

            if (M.carEng[M.canNo, 4] * 0.01f > mGC_Value.transform.GetChild(9).transform.GetChild(0).GetComponent<Image>().fillAmount)
                mGC_Value.transform.GetChild(9).transform.GetChild(0).GetComponent<Image>().fillAmount += 0.05f;
        }
        // From the menu, Escape resets the bars and opens the garage; from splash it opens the
        // exit screen. The first branch sets GAMEGARAGE, so the second check cannot also fire on
        // the same press. On the garage screen Escape does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (M.Scr == M.ScrGame.GAMEMENU)
            {
                GarageCarValues();
                M.Scr = M.ScrGame.GAMEGARAGE;
                setScreen();
            }
            if (M.Scr == M.ScrGame.GAMESPLASH)
            {
                M.Scr = M.ScrGame.GAMEEXIT;
                setScreen();
            }
        }
    }

    public void SplashContinue()
    {
        M.Scr = M.ScrGame.GAMEMENU;
        setScreen();
        // Refilled so the level grid and stats match the current M.Level.
        HomeScreen();
        if (M.setSound)
        {
            MusicClick.Play();
        }
    }

    public void HomeNext()
    {
        M.Scr = M.ScrGame.GAMESTART;
        // M.Scr is set before scene index 1 loads, so it already holds GAMESTART when that scene
        // starts.
        SceneManager.LoadScene(1);
        if (M.setSound)
        {
            MusicClick.Play();
        }
    }

    void HomeScreen()
    {
        // Integer division gives one unlocked tier per 5 levels. For example, M.Level 12 gives 2,
        // so panel children 1 and 2 get the unlocked sprites and children 3 onward get the locked
        // ones.
        M.UnlockLevel = M.Level / 5;
        // Child 0 is skipped. Child i must have at least i star images under its first child,
        // because all i of them are set to the same sprite.
        for (int i = 1; i < Panel.transform.childCount; i++)
        {
            if (M.UnlockLevel >= i)
            {
                Panel.transform.GetChild(i).GetComponent<Image>().sprite = sABack;
                for (int j = 0; j < i; j++)
                {
                    Panel.transform.GetChild(i).transform.GetChild(0).transform.GetChild(j).GetComponent<Image>().sprite = sAStar;
                }
            }
            else
            {
                Panel.transform.GetChild(i).GetComponent<Image>().sprite = sDBack;
                for (int j = 0; j < i; j++)
                {
                    Panel.transform.GetChild(i).transform.GetChild(0).transform.GetChild(j).GetComponent<Image>().sprite = sDStar;
                }
            }
        }
        mHS_Table2.transform.GetChild(0).GetComponent<Text>().text = M.UnlockLevel + string.Empty;
        mHS_Table2.transform.GetChild(1).GetComponent<Text>().text = M.Level + string.Empty;
        mHS_Table2.transform.GetChild(2).GetComponent<Text>().text = M.MossionLoose + string.Empty;
        mHS_Table2.transform.GetChild(3).GetComponent<Text>().text = M.Accident + string.Empty;

        // The distance is cast to int before scaling, so 12345.6 becomes 12345 and shows as 12.345
        // km.
        mHS_Table4.transform.GetChild(0).GetComponent<Text>().text = ((int)M.TravelDistsance * 0.001f) + " km";
        mHS_Table4.transform.GetChild(1).GetComponent<Text>().text = M.PerfectTurn + string.Empty;
        mHS_Table4.transform.GetChild(2).GetComponent<Text>().text = M.MaxSpeed + " km/h";
        mHS_Table4.transform.GetChild(3).GetComponent<Text>().text = M.AvgSpeed + " sec";
    }

    void GarageCarValues()
    {
        mGC_Value.transform.GetChild(1).transform.GetChild(0).GetComponent<Image>().fillAmount = 0;
        mGC_Value.transform.GetChild(3).transform.GetChild(0).GetComponent<Image>().fillAmount = 0;
        mGC_Value.transform.GetChild(5).transform.GetChild(0).GetComponent<Image>().fillAmount = 0;
        mGC_Value.transform.GetChild(7).transform.GetChild(0).GetComponent<Image>().fillAmount = 0;
        mGC_Value.transform.GetChild(9).transform.GetChild(0).GetComponent<Image>().fillAmount = 0;
        mGCCoin.text = "" + M.mCoin;
        // The same price test, carVal above zero, picks the Buy label, shows the cost panel and
        // picks the buy sprite below.
        mGC_TPlayer.text = "" + (M.carVal[M.canNo] > 0 ? "Buy" : "Owned");
        mGC_Cost.transform.GetChild(1).GetComponent<Text>().text = "" + M.carVal[M.canNo];

        mGC_Cost.SetActive(M.carVal[M.canNo] > 0);
        mGCSound.sprite = M.setSound ? sSoundOn : sSoundOff;
        mGC_Play.transform.GetComponent<Image>().sprite = (M.carVal[M.canNo] > 0) ? sBuy : sPlay;
        // Only the preview child whose index equals M.canNo stays active.
        for (int i = 0; i < mGC_Shop.transform.GetChild(0).childCount; i++)
        {
            mGC_Shop.transform.GetChild(0).transform.GetChild(i).gameObject.SetActive(i == M.canNo);
        }

        // One row per car, indexed by M.canNo, so the 10 rows must cover the 0..9 range the arrows
        // keep. Both columns are divided by 100 to give the x and z scale of shop child 1. For
        // example, row 4 {41, 110} gives (0.41, 1, 1.1).
        int[,] val = new int[,] {
            { 35, 75 },
            { 30, 60 },
            { 30, 60 },
            { 30, 70 },
            { 41, 110 },
            { 41, 150 },
            { 35, 90 },
            { 35, 75 },
            { 41, 130 },
            { 30, 75 },
        };
        mGC_Shop.transform.GetChild(1).localScale = new Vector3(val[M.canNo, 0] * 0.01f, 1, val[M.canNo, 1] * 0.01f);
    }
    public void Sound()
    {
        // When sound is turned on, the theme and a click both play; when it is turned off, only
        // the looping theme is paused.
        M.setSound = !M.setSound;
        mGCSound.sprite = M.setSound ? sSoundOn : sSoundOff;
        if (M.setSound)
        {
            MusicBG.Play();
            MusicClick.Play();
        }
        else
        {
            MusicBG.Pause();
        }
    }

    public void ArrowLeft()
    {
        M.canNo--;
        // Wraps below zero back to 9, the last of the 10 cars.
        if (M.canNo < 0)
        {
            M.canNo = 9;
        }
        GarageCarValues();
        if (M.setSound)
        {
            MusicClick.Play();
        }
    }
    public void ArrowRight()
    {
        M.canNo++;
        // The modulo wraps 9 back to 0, keeping M.canNo inside the 10-entry lookups.
        M.canNo %= 10;
        GarageCarValues();
        if (M.setSound)
        {
            MusicClick.Play();
        }
    }
    public void GarageNext()
    {
        // An owned car, with price 0, always passes. Otherwise the coins must cover the price. For
        // example, 500 coins and a price of 400 leave 100 coins, and zeroing the price marks the
        // car as owned. When the coins fall short, mDoNot is shown and the screen does not change.
        if (M.carVal[M.canNo] == 0 || M.mCoin >= M.carVal[M.canNo])
        {
            M.mCoin -= M.carVal[M.canNo];
            M.carVal[M.canNo] = 0;
            M.Scr = M.ScrGame.GAMEMENU;
            setScreen();
            HomeScreen();
        }
        else
        {
            mDoNot.SetActive(true);
        }
        if (M.setSound)
        {
            MusicClick.Play();
        }
    }
    public void GarageOk()
    {
        // Hides the mDoNot panel that GarageNext shows when coins fall short.
        mDoNot.SetActive(false);
        if (M.setSound)
        {
            MusicClick.Play();
        }
    }
    public void showAchivement()
    {
        M.ShowAchievementsUI();
        if (M.setSound)
        {
            MusicClick.Play();
        }
    }
    public void showLeaderboard()
    {
        M.ShowLeaderboardUI();
        if (M.setSound)
        {
            MusicClick.Play();
        }
    }
    public void OnAnalytics()
    {
    }
    public void Yes()
    {
        // M.Save runs before Application.Quit on the exit screen's confirm button.
        M.Save();
        Application.Quit();
    }
    public void No()
    {
        // Cancelling the exit screen returns to the garage, not to splash, and resets the bars so
        // they animate again.
        GarageCarValues();
        M.Scr = M.ScrGame.GAMEGARAGE;
        setScreen();
    }
    public void Ratesus()
    {
        // Opens the store page for this app's own bundle identifier.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
    }
    public void GameUp()
    {
        // GameUp and GameDown open store pages for fixed package ids.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + "com.example.highwaytraffic");
    }
    public void GameDown()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + "com.example.cityautoracing");
    }
    public void MoreGame()
    {
        // The package id is the field after the first '#' in the downloaded text. It is used only
        // if there and longer than 5 characters; otherwise the fixed id is used.
        if (M.www != null && M.www.isDone && M.www.text.Split("#"[0]).Length > 1 && M.www.text.Split("#"[0])[1].Length > 5)
        {
            // "#"[0] is the char '#', so Split uses the char overload. The text is split again
            // here, after the two checks above.
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + M.www.text.Split("#"[0])[1]);
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + "com.example.trafficracing");
        }
    }
}
