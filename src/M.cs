using UnityEngine;

/// <summary>
/// Shared state of both scenes: the screen, progress and stats, the round's state, the car and
/// level tables, saving, the full-screen ad and the games service.
/// </summary>
public static class M
{
    public enum ScrGame
    {
        GAMESPLASH,
        GAMEMENU,
        GAMEGARAGE,
        GAMEEXIT,
        GAMESTART,
        GAMEPLAY,
        GAMEPAUSE,
        GAMEOVER,
        GAMEWIN,
        // The shop is the garage.
        SHOP = GAMEGARAGE
    }
    public static ScrGame Scr = ScrGame.GAMESPLASH;

    // Progress and stats, kept by Save and Open.
    public static int Level, UnlockLevel, mCoin, canNo, MossionLoose, Accident, PerfectTurn, MaxSpeed, AvgSpeed;
    public static float TravelDistsance;
    public static bool setSound = true;

    // The round's state.
    public static float mDistance, mTime;
    public static int mGCoin, mCrossCar, RoadNo, Bounc, mGCamera;
    public static bool Parking;

    /// <summary>
    /// Car prices; 0 means owned. Car 0 is owned from the start.
    /// </summary>
    public static int[] carVal = new int[10];
    static readonly int[] price = { 0, 100, 200, 300, 400, 500, 600, 700, 800, 1000 };
    /// <summary>
    /// Five stats 0..100 a car, drawn as the garage bars.
    /// </summary>
    public static int[,] carEng = {
        { 40, 35, 50, 45, 30 },
        { 45, 40, 50, 50, 35 },
        { 50, 45, 55, 50, 40 },
        { 55, 50, 55, 55, 45 },
        { 60, 55, 50, 60, 50 },
        { 65, 60, 55, 60, 55 },
        { 70, 65, 60, 65, 60 },
        { 75, 70, 65, 70, 65 },
        { 85, 75, 70, 75, 70 },
        { 95, 85, 80, 85, 80 },
    };

    // Goal units: distance, seconds and coins; SPD turns m/s into km/h.
    public const int DIS = 25, TIM = 30, CIN = 1, Lvl = 6;
    public const float SPD = 3.6f;
    /// <summary>
    /// A row a level (Level % Lvl): distance, time, coins, speed limit in km/h, road number of the
    /// parking spot, cars passed. A column above 0 is active.
    /// </summary>
    public static int[,] CHAL = {
        { 1, 0, 0, 0, 0, 0 },
        { 0, 1, 0, 0, 0, 0 },
        { 4, 0, 1, 0, 0, 0 },
        { 2, 0, 0, 40, 0, 0 },
        { 0, 0, 0, 0, 3, 0 },
        { 4, 0, 0, 0, 0, 3 },
    };

    /// <summary>
    /// The more-games list, '#'-separated, with a package id after the first '#'.
    /// </summary>
    public static string MoreUrl = "http://localhost:8080/more.txt";
    public static WWW www;
    static Ads.FullScreenAd fullAd;

    public static void Open()
    {
        Level = PlayerPrefs.GetInt("Level", 0);
        mCoin = PlayerPrefs.GetInt("mCoin", 0);
        canNo = PlayerPrefs.GetInt("canNo", 0);
        setSound = PlayerPrefs.GetInt("setSound", 1) == 1;
        MossionLoose = PlayerPrefs.GetInt("MossionLoose", 0);
        Accident = PlayerPrefs.GetInt("Accident", 0);
        PerfectTurn = PlayerPrefs.GetInt("PerfectTurn", 0);
        MaxSpeed = PlayerPrefs.GetInt("MaxSpeed", 0);
        AvgSpeed = PlayerPrefs.GetInt("AvgSpeed", 0);
        TravelDistsance = PlayerPrefs.GetFloat("TravelDistsance", 0);
        for (int i = 0; i < carVal.Length; i++)
        {
            carVal[i] = PlayerPrefs.GetInt("carVal" + i, price[i]);
        }
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("Level", Level);
        PlayerPrefs.SetInt("mCoin", mCoin);
        PlayerPrefs.SetInt("canNo", canNo);
        PlayerPrefs.SetInt("setSound", setSound ? 1 : 0);
        PlayerPrefs.SetInt("MossionLoose", MossionLoose);
        PlayerPrefs.SetInt("Accident", Accident);
        PlayerPrefs.SetInt("PerfectTurn", PerfectTurn);
        PlayerPrefs.SetInt("MaxSpeed", MaxSpeed);
        PlayerPrefs.SetInt("AvgSpeed", AvgSpeed);
        PlayerPrefs.SetFloat("TravelDistsance", TravelDistsance);
        for (int i = 0; i < carVal.Length; i++)
        {
            PlayerPrefs.SetInt("carVal" + i, carVal[i]);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Runs when the menu starts, before each round: resets the round's state and downloads the
    /// more-games list.
    /// </summary>
    public static void Start()
    {
        mDistance = 0;
        mGCoin = 0;
        mCrossCar = 0;
        RoadNo = 0;
        Bounc = 0;
        Parking = false;
        www = new WWW(MoreUrl);
    }

    public static void LoadFbFull(GameObject obj)
    {
        fullAd = new Ads.FullScreenAd(obj);
        fullAd.Load();
    }

    public static void ShowFbFull()
    {
        if (fullAd != null)
        {
            fullAd.Show();
        }
    }

    public static void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }

    public static void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Reports an achievement for each unlock level reached, one per five levels.
    /// </summary>
    public static void AchivemtUpdate()
    {
        for (int i = 1; i <= Level / 5; i++)
        {
            Social.ReportProgress("unlock" + i, 100, success => { });
        }
    }

    public static void PostToLeaderboard()
    {
        Social.ReportScore(Level, "level", success => { });
    }
}
