/*
 * Plays the game end to end as xunit tests. Each test starts from a fresh prefs file and scene 0
 * through Example.Start, then feeds scripted commands such as "click", "frames", "key", "axis",
 * "touch" and "toggle" to Example.Do. It asserts on the static state in M and on components found
 * in the loaded scene. Tests run one at a time because they share static state: M's fields,
 * PlayerPrefs.path, Input, Engine.quit and the redirected Console. Round, Slide and
 * PlayUntilTheRoundEnds bundle the command sequences that many tests repeat.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs of the game, played through the example's scenes and the stand-in's player loop.
public class GameTests : IDisposable
{
    /// <summary>
    /// Collects everything written to Console once the constructor redirects it, so tests can
    /// search for lines like "Application.Quit", "OpenURL" or the leaderboard text.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    // A fresh start: its own prefs file, and scene 0 loaded.
    public GameTests()
    {
        // A GUID-named file in the temp folder keeps each test's saved progress apart from every
        // other test's.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        // M's fields are static and survive from one test to the next, so the screen is reset
        // before anything runs.
        M.Scr = M.ScrGame.GAMESPLASH;
        // Slide, touch and Yes leave axes, the pointer and the quit flag set, and these resets
        // stop a later test from inheriting them.
        Input.axes.Clear();
        Input.pointerHeld = false;
        Engine.quit = false;
        Console.SetOut(output);
        // Start comes after every reset, so it reads prefs from the new path and sees the reset
        // input.
        Example.Start();
    }

    public void Dispose()
    {
        // File.Delete does nothing when no file exists, so tests that never saved still dispose
        // cleanly.
        File.Delete(PlayerPrefs.path);
    }

    static void Run(params string[] commands)
    {
        // Commands run strictly in order, and each one finishes before the next starts.
        foreach (var c in commands) Example.Do(c);
    }

    /// <summary>
    /// FindObjectOfType returns null when no such component is loaded;
    /// HomeNext_StartsARoundInSceneOne relies on this to see the menu gone.
    /// </summary>
    static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();
    static ButtonScr Menu => Find<ButtonScr>();
    static Car Player => Find<Car>();
    static Road Road => Find<Road>();
    static Transform[] Children(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();
    /// <summary>
    /// activeInHierarchy counts a child as shown only when all its parents are active too.
    /// </summary>
    static bool Shown(Transform parent, int child) => parent.GetChild(child).gameObject.activeInHierarchy;
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);

    static void Round(int level)
    {
        // The level is set before clicking through, so the round's goal follows it; the "frames 1"
        // lets the next scene load before Play is clicked.
        M.Level = level;
        Run("click SplashContinue", "click HomeNext", "frames 1", "click Play");
    }

    // Moves the car with CarMove's axis, 0.1 a frame.
    static void Slide(string axis, float distance)
    {
        // Example: Slide("Horizontal", -0.7) sets the axis to -1 for 7 frames and then back to 0.
        // Without the final 0, the car would keep moving in later frames.
        Run("axis " + axis + " " + Math.Sign(distance), "frames " + (int)Math.Round(Math.Abs(distance) * 10), "axis " + axis + " 0");
    }

    static void PlayUntilTheRoundEnds()
    {
        // The loop is capped at 100 batches of 20 frames, so a round that never ends stops here
        // and the following asserts fail instead of hanging.
        for (int i = 0; i < 100 && M.Scr == M.ScrGame.GAMEPLAY; i++) Run("frames 20");
    }

    [Fact]
    public void Open_LoadsProgress_AndTheGarageBarsGrowToTheCarsStats()
    {
        // The file is written under a new path and Start is called again, so the saved values are
        // loaded from it.
        PlayerPrefs.path += ".saved";
        // Prefs are stored as key=value lines. carVal1 is absent, so its expected 100 comes from
        // the default.
        File.WriteAllLines(PlayerPrefs.path, new[] { "Level=7", "canNo=3", "carVal3=0" });
        Example.Start();
        Assert.Equal(7, M.Level);
        Assert.Equal(3, M.canNo);
        Assert.Equal(0, M.carVal[3]);
        Assert.Equal(100, M.carVal[1]);
        Assert.Equal(M.ScrGame.GAMESPLASH, M.Scr);
        // Escape on the splash opens the exit prompt, and No goes to the garage; the 30 frames
        // give the bars time to grow.
        Run("key Escape", "frames 1", "click No", "frames 30");
        for (int k = 0; k < 5; k++)
        {
            // The bar for stat k is the first child of value child 2k+1. Its fill may end up to
            // 0.05 above the stat, but never below it.
            float stat = M.carEng[3, k] * 0.01f;
            Assert.InRange(Menu.mGC_Value.transform.GetChild(2 * k + 1).GetChild(0).GetComponent<Image>().fillAmount, stat - 0.001f, stat + 0.051f);
        }
    }

    [Fact]
    public void SplashContinue_ShowsTheMenu_GoldStarsUpToLevelOverFive()
    {
        // With level 10, 10/5 = 2 rows get the gold button and gold stars.
        M.Level = 10;
        Run("click SplashContinue");
        Assert.Equal(M.ScrGame.GAMEMENU, M.Scr);
        Assert.True(Shown(Menu.mCanvas.transform, 1));
        for (int i = 1; i < 5; i++)
        {
            var row = Menu.Panel.transform.GetChild(i);
            // Row i has i stars, and the row is gold while i is at most 2.
            Assert.Equal(i <= 2 ? "player_btn0" : "player_btn1", row.GetComponent<Image>().sprite.name);
            for (int j = 0; j < i; j++) Assert.Equal(i <= 2 ? "star" : "star_gray", row.GetChild(0).GetChild(j).GetComponent<Image>().sprite.name);
        }
        Assert.Equal("2", Menu.mHS_Table2.transform.GetChild(0).GetComponent<Text>().text);
        Assert.Equal("10", Menu.mHS_Table2.transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("0 km/h", Menu.mHS_Table4.transform.GetChild(2).GetComponent<Text>().text);
    }

    [Fact]
    public void Escape_SplashToExit_NoToGarage_MenuToGarage()
    {
        // The key is only handled on a frame update, so a frame has to pass before the screen
        // changes.
        Run("key Escape", "frames 1");
        Assert.Equal(M.ScrGame.GAMEEXIT, M.Scr);
        Assert.True(Shown(Menu.mCanvas.transform, 0));
        Run("click No");
        Assert.Equal(M.ScrGame.GAMEGARAGE, M.Scr);
        Assert.True(Shown(Menu.mCanvas.transform, 2));
        Assert.True(Menu.mGC_Shop.activeSelf);
        // The starting car, number 0, is owned, so GarageNext leaves for the menu, and Escape
        // there returns to the garage.
        Run("click GarageNext", "key Escape", "frames 1");
        Assert.Equal(M.ScrGame.GAMEGARAGE, M.Scr);
    }

    [Fact]
    public void Yes_SavesAndQuits_AndTheProgressIsThereAfterARestart()
    {
        Run("key Escape", "frames 1");
        // The values change after the exit prompt opens, so only the save done by Yes can keep
        // them.
        M.mCoin = 40;
        M.carVal[2] = 0;
        Run("click Yes");
        Assert.True(Engine.quit);
        Assert.Contains("Application.Quit", output.ToString());
        // Clobbering the values before the restart proves they come back from the prefs file
        // rather than from memory.
        M.mCoin = 0;
        M.carVal[2] = 200;
        Example.Start();
        Assert.Equal(40, M.mCoin);
        Assert.Equal(0, M.carVal[2]);
    }

    [Fact]
    public void Garage_ArrowsWrapAndShowTheCar_TheCameraOrbits()
    {
        Run("click SplashContinue", "key Escape", "frames 1", "click ArrowLeft");
        Assert.Equal(9, M.canNo);
        Assert.Equal("Buy", Menu.mGC_TPlayer.text);
        Assert.Equal("1000", Menu.mGC_Cost.transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("buy", Menu.mGC_Play.GetComponent<Image>().sprite.name);
        var models = Menu.mGC_Shop.transform.GetChild(0);
        // Only the model of the selected car is active.
        Assert.Equal(new[] { 9 }, Enumerable.Range(0, 10).Where(i => models.GetChild(i).gameObject.activeSelf));
        Assert.Equal(0.75f, Menu.mGC_Shop.transform.GetChild(1).localScale.z, 3);
        Run("click ArrowRight");
        Assert.Equal(0, M.canNo);
        Assert.Equal("Owned", Menu.mGC_TPlayer.text);
        Assert.False(Menu.mGC_Cost.activeSelf);
        // The shop camera's position is compared after 10 frames to show that it keeps moving on
        // its own.
        var camera = Find<Shopcamera>().transform.position;
        Run("frames 10");
        Assert.NotEqual(camera, Find<Shopcamera>().transform.position);
    }

    [Fact]
    public void GarageNext_BuysOnlyWhenTheCoinsCoverThePrice()
    {
        Run("click SplashContinue", "key Escape", "frames 1", "click ArrowRight");
        // Car 1 costs 100, so 99 coins are one short and bring up the refusal panel without
        // leaving the garage.
        M.mCoin = 99;
        Run("click GarageNext");
        Assert.True(Menu.mDoNot.activeSelf);
        Assert.Equal(M.ScrGame.GAMEGARAGE, M.Scr);
        Run("click GarageOk");
        Assert.False(Menu.mDoNot.activeSelf);
        M.mCoin = 100;
        Run("click GarageNext");
        Assert.Equal(M.ScrGame.GAMEMENU, M.Scr);
        // The purchase takes the whole 100 coins, and carVal[1] goes from 100 to 0, as for owned
        // car 3 in the loaded prefs.
        Assert.Equal(0, M.mCoin);
        Assert.Equal(0, M.carVal[1]);
    }

    [Fact]
    public void Sound_TogglesTheMusicAndTheIcon()
    {
        Run("click SplashContinue", "click Sound");
        Assert.False(M.setSound);
        Assert.Equal("off", Menu.mGCSound.sprite.name);
        Run("click Sound");
        Assert.True(M.setSound);
        Assert.Equal("on", Menu.mGCSound.sprite.name);
    }

    [Fact]
    public void HomeNext_StartsARoundInSceneOne()
    {
        Run("click SplashContinue", "click HomeNext", "frames 1");
        Assert.Equal(M.ScrGame.GAMESTART, M.Scr);
        Assert.Null(Menu);
        Assert.True(Shown(Player.mCanvas.transform, 0));
        Assert.False(Shown(Player.mCanvas.transform, 1));
    }

    [Fact]
    public void Achievements_AndLeaderboard_ShowWhatTheServiceHolds()
    {
        M.Level = 10;
        // Both calls run before the clicks, so the show buttons print what was recorded.
        M.AchivemtUpdate();
        M.PostToLeaderboard();
        Run("click SplashContinue", "click showAchivement", "click showLeaderboard");
        Assert.Contains("unlock2 100%", output.ToString());
        Assert.Contains("level 10", output.ToString());
    }

    [Fact]
    public void StorePages_MoreGameFromTheDownloadedListElseTheFixedId()
    {
        // MoreUrl is static, so its value is restored at the end for the tests that follow.
        string url = M.MoreUrl, list = Path.GetTempFileName();
        // The downloaded list holds its game id between '#' marks.
        File.WriteAllText(list, "Games#com.example.listed#");
        M.MoreUrl = new Uri(list).AbsoluteUri;
        Example.Start();
        // The OpenURL lines come in click order: the app's own page, GameUp, GameDown, then the
        // listed id.
        Run("click Ratesus", "click GameUp", "click GameDown", "click MoreGame");
        // A missing list file leaves MoreGame with its fixed id.
        M.MoreUrl = new Uri(list + ".missing").AbsoluteUri;
        Example.Start();
        Run("click MoreGame");
        M.MoreUrl = url;
        File.Delete(list);
        // Keeps only the text after "id=" on each OpenURL line.
        var urls = output.ToString().Split('\n').Where(l => l.StartsWith("OpenURL")).Select(l => l.Split("id=")[1].Trim());
        Assert.Equal(new[] { Application.bundleIdentifier, "com.example.highwaytraffic", "com.example.cityautoracing", "com.example.listed", "com.example.trafficracing" }, urls);
    }

    [Fact]
    public void Play_RunsTheRound_HudShowsTimeAndSpeed()
    {
        // The car waits at x -5 during the start screen.
        Run("click SplashContinue", "click HomeNext", "frames 50");
        Assert.Equal(-5, Player.transform.position.x);
        // 125 frames run the clock to "00:02".
        Run("click Play", "click OnAccDown", "frames 125");
        Assert.Equal(M.ScrGame.GAMEPLAY, M.Scr);
        Assert.True(Shown(Player.mCanvas.transform, 1));
        Assert.Equal("00:02", Player.timeSpd.GetChild(0).GetComponent<Text>().text);
        Assert.True(M.MaxSpeed > 40);
        Assert.Equal(M.MaxSpeed + " km/h", Player.timeSpd.GetChild(1).GetComponent<Text>().text);
        // Distance is (z - 50) * 0.2; for example z = 150 gives 20.
        Assert.Equal((Player.transform.position.z - 50) * 0.2f, M.mDistance, 1);
    }

    [Fact]
    public void Driving_PedalsWheelReverseAndAxes()
    {
        Round(4);
        var car = Player.transform;
        Run("click OnAccDown", "frames 50");
        // Holding the pedal for 50 frames brings forward speed to 8.
        Assert.Equal(8, car.GetComponent<Rigidbody>().velocity.z, 1);
        // Dragging the pointer from (100,200) to (200,100) turns the wheel to 90, and the held
        // wheel steers the car.
        Run("touch 100 200", "frames 1", "touch 200 100", "frames 20");
        Assert.Equal(90, Player.mSteering.GetAngle(), 1);
        Assert.InRange(car.eulerAngles.y, 1, 90);
        Run("release", "frames 1");
        // Releasing the pointer returns the wheel to 0.
        Assert.Equal(0, Player.mSteering.GetAngle());
        Run("click OnAccUp", "click OnBreakDown", "frames 50");
        Assert.Equal(0, car.GetComponent<Rigidbody>().velocity.magnitude);
        var stopped = car.position;
        Slide("Horizontal", 1);
        // Even at a standstill, the Horizontal axis moves the car one unit along its own right.
        Near(stopped + car.rotation * Vector3.right, car.position);
        // Toggle 1 is reverse, so the pedal now drives the car backwards faster than 5.
        Run("click OnBreakUp", "toggle 1 on", "click OnAccDown", "frames 50");
        Assert.True(Vector3.Dot(car.GetComponent<Rigidbody>().velocity, car.forward) < -5);
    }

    [Fact]
    public void Road_NewTileAtARandomTurn_SignBarriersTrafficAndPooling()
    {
        Round(1);
        GameObject first = Road.transform.GetChild(0).gameObject, second = Road.transform.GetChild(1).gameObject;
        Run("click OnAccDown");
        // Waits up to 50 batches of 10 frames for the second tile to get a turn number.
        for (int i = 0; i < 50 && second.GetComponent<RoadObj>().no == -1; i++) Run("frames 10");
        int no = second.GetComponent<RoadObj>().no;
        // The first tile, left behind, was pooled and is the new one.
        Assert.Equal(2, Road.transform.childCount);
        Assert.Equal(-1, first.GetComponent<RoadObj>().no);
        // Offset of the next tile for each turn number; for example no = 1 puts it 200 along +x.
        Vector3[] ahead = { new Vector3(0, 0, 200), new Vector3(200, 0, 0), new Vector3(0, 0, -200), new Vector3(-200, 0, 0) };
        Near(second.transform.position + ahead[no], first.transform.position);
        Assert.Equal(new[] { "straight", "R_turn", "reverse", "L_turn" }[no], Road.tex.sprite.name);
        // The side left open in the deadend barriers for each turn number, e.g. no = 1 opens side
        // 2.
        int open = new[] { 0, 2, 1, 3 }[no];
        for (int i = 0; i < 4; i++) Assert.Equal(i != open, second.transform.FindChild("deadend").GetChild(i).gameObject.activeSelf);
        // A reverse tile is left out of the traffic check.
        if (no != 2)
        {
            Assert.Contains(Children(Road.mOpponet.transform), c => c.gameObject.activeSelf && Vector3.Distance(c.position, first.transform.position) < 105);
        }
    }

    [Fact]
    public void Traffic_DrivesOn_CountsEachCarThatPassesOnce_PooledBeyondATile()
    {
        Round(4);
        var cars = Children(Road.mOpponet.transform);
        // Oncoming cars are counted before the run, while all are still active.
        int oncoming = cars.Count(c => c.gameObject.activeSelf && c.forward.z < 0);
        Assert.True(oncoming > 0);
        Run("frames 8000");
        // Each oncoming car adds to mCrossCar exactly once, however long it stays near.
        Assert.Equal(oncoming, M.mCrossCar);
        Assert.DoesNotContain(cars, c => c.gameObject.activeSelf);
    }

    [Fact]
    public void LaneCoin_ReachingTheLitLanePaysACoinThatRisesAndGoes()
    {
        Round(1);
        Run("frames 20");
        var way = Road.mWay.transform;
        Assert.True(Road.mWay.activeSelf);
        // The lit lane is the only one whose image has green above 0.5.
        int lit = Enumerable.Range(0, 3).Single(i => way.GetChild(i).GetComponent<Image>().color.g > 0.5f);
        // Lanes count out from the tile's centre, 5 wide, and the car starts in lane 1.
        Slide("Horizontal", lit == 2 ? 3 : -7);
        Run("frames 10");
        // Reaching the lane pays one coin into both the round count and the total.
        Assert.Equal(1, M.mGCoin);
        Assert.Equal(1, M.mCoin);
        var coin = Find<Coin>().transform;
        float y = coin.position.y;
        Run("frames 5");
        // The coin rises for a few frames and is then destroyed, while the count stays at 1.
        Assert.True(coin.position.y > y);
        Run("frames 100");
        Assert.Null(Find<Coin>());
        Assert.Equal(1, M.mGCoin);
    }

    [Fact]
    public void Goal_DistanceWins_BonusSaved_TheEndPanelOpens()
    {
        // Level 0's goal is reached just by driving on.
        Round(0);
        Run("click OnAccDown");
        PlayUntilTheRoundEnds();
        Assert.Equal(M.ScrGame.GAMEWIN, M.Scr);
        Assert.Equal(1, M.Level);
        // The bonus is the distance divided by 19 and truncated; for example 400 gives 21. The
        // coins started at 0, so they equal the bonus.
        Assert.Equal((int)(M.mDistance / 19), M.Bounc);
        Assert.Equal(M.Bounc, M.mCoin);
        var camera = Player.mCamera.transform.position;
        Run("frames 50");
        Assert.NotEqual(camera, Player.mCamera.transform.position);
        // The end panel stays hidden for the first 50 frames and is shown by 110.
        Assert.False(Shown(Player.mCanvas.transform, 4));
        Run("frames 60");
        Assert.True(Shown(Player.mCanvas.transform, 4));
        Assert.Equal("Bonus " + M.Bounc, Player.mCanvas.transform.GetChild(4).GetComponent<Text>().text);
        Run("click Home", "frames 1", "click showLeaderboard");
        Assert.Equal(M.ScrGame.GAMEMENU, M.Scr);
        Assert.Equal(1, M.Level);
        Assert.Contains("level 1", output.ToString());
    }

    [Theory]
    [InlineData(1, "time", true)]
    [InlineData(2, "coin", true)]
    [InlineData(2, "distance", false)]
    [InlineData(3, "speed", false)]
    [InlineData(5, "cars", true)]
    public void Goals_EndTheRoundInAWinOrALoss(int level, string reached, bool win)
    {
        // Each level has one goal, and the switch reaches that goal directly.
        Round(level);
        switch (reached)
        {
            // Taking 30 from the clock ends the time goal.
            case "time": M.mTime -= 30; break;
            case "coin": M.mGCoin = 1; break;
            case "distance": M.mDistance = 101; break;
            case "cars": M.mCrossCar = 3; break;
            case "speed": Run("click OnAccDown"); break;
        }
        Run("frames 100");
        Assert.Equal(win ? M.ScrGame.GAMEWIN : M.ScrGame.GAMEOVER, M.Scr);
        Assert.Equal(win ? level + 1 : level, M.Level);
        // MossionLoose counts lost rounds: 1 after a loss, 0 after a win.
        Assert.Equal(win ? 0 : 1, M.MossionLoose);
    }

    [Fact]
    public void Crash_IntoABarrierLosesAndCountsAnAccident()
    {
        Round(4);
        // With reverse on, the car backs into the barrier behind the start and stops between z -95
        // and -90.
        Run("toggle 1 on", "click OnAccDown");
        PlayUntilTheRoundEnds();
        Assert.Equal(M.ScrGame.GAMEOVER, M.Scr);
        Assert.Equal(1, M.Accident);
        Assert.Equal(1, M.MossionLoose);
        Assert.InRange(Player.transform.position.z, -95, -90);
    }

    [Fact]
    public void Parking_TheParkToggleOnTheSpotWins()
    {
        Round(4);
        var car = Player.transform;
        // Past the first junction's middle, so that the next tile, the parking one, turns aside.
        Slide("Vertical", 75);
        // The parking spot is found by its collider's name among everything within 1000 of the
        // origin.
        var spot = Physics.OverlapSphere(Vector3.zero, 1000).Single(c => c.name == "Parking(Clone)").transform.position;
        // The traffic goes by, then the car comes alongside the spot and into it.
        Run("frames 2000");
        // Stops halfway between the car and a point 200 past the spot, then lines up sideways
        // before moving onto it.
        Slide("Vertical", (spot.z + 200) / 2 - car.position.z);
        Slide("Horizontal", spot.x - car.position.x);
        Slide("Vertical", spot.z - car.position.z);
        // Toggle 0 is park, and it wins only while the car is on the spot.
        Run("toggle 0 on", "frames 2");
        Assert.Equal(M.ScrGame.GAMEWIN, M.Scr);
        Assert.Equal(5, M.Level);
    }

    [Fact]
    public void SetCamera_CyclesThreeViews()
    {
        Round(0);
        var camera = Player.mCamera.transform;
        var car = Player.transform.position;
        // Default view: 6 up and 18 behind the car.
        Near(car + new Vector3(0, 6, -18), camera.position);
        Run("click setCamera");
        // Second view sits 0.6 up and 1 ahead, near the driver's seat.
        Near(car + new Vector3(0, 0.6f, 1), camera.position);
        Run("click setCamera");
        // Third view: 11 up and 14 behind, tilted down 36 degrees; a fourth click wraps back to
        // the default.
        Near(car + new Vector3(0, 11, -14), camera.position);
        Assert.Equal(36, camera.eulerAngles.x, 2);
        Run("click setCamera");
        Near(car + new Vector3(0, 6, -18), camera.position);
    }

    [Fact]
    public void Escape_PausesWithTimeFrozen_PlayResumes_HomeGoesToTheMenu()
    {
        Round(1);
        Run("click OnAccDown", "frames 20", "key Escape", "frames 1");
        Assert.Equal(M.ScrGame.GAMEPAUSE, M.Scr);
        Assert.True(Shown(Player.mCanvas.transform, 2));
        // Time, the clock and the position are captured while paused, to compare after 50 frames.
        float time = Time.timeSinceLevelLoad, start = M.mTime;
        var at = Player.transform.position;
        Run("frames 50");
        // Time since level load stops while paused, and so does the car.
        Assert.Equal(time, Time.timeSinceLevelLoad);
        Assert.Equal(at, Player.transform.position);
        Run("click Play", "frames 5");
        Assert.Equal(M.ScrGame.GAMEPLAY, M.Scr);
        // The clock resumes from where it was, without counting the pause.
        Assert.Equal(start, M.mTime);
        Assert.NotEqual(at, Player.transform.position);
        Run("key Escape", "frames 1", "click Home", "frames 1");
        Assert.Equal(M.ScrGame.GAMEMENU, M.Scr);
        Assert.True(Shown(Menu.mCanvas.transform, 1));
    }

    [Fact]
    public void Glow_BlinksOnFor22OfEvery30Frames()
    {
        Run("click SplashContinue", "click HomeNext", "frames 1");
        // The glow light of the first road tile.
        var light = Road.transform.GetChild(0).FindChild("Glow").GetChild(0).gameObject;
        int on = 0;
        // 30 frames make one full blink cycle, so exactly 22 of them are on.
        for (int i = 0; i < 30; i++)
        {
            Run("frames 1");
            if (light.activeSelf) on++;
        }
        Assert.Equal(22, on);
    }
}
