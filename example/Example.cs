// Does Unity's part and no more: builds the objects that the two scenes hold, loads scene 0 and
// turns typed commands into clicks, keys, touches and frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Example
{
    /// <summary>
    /// Reads commands until input ends or Application.Quit sets Engine.quit; a failing command
    /// prints its exception's type name and message, and the loop goes on with the next line.
    /// </summary>
    public static void Main()
    {
        Start();
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            try
            {
                Console.Write(Do(line));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }
    }

    /// <summary>
    /// Registering the builders runs neither of them; LoadScene only marks scene 0 as pending, so
    /// the one Frame builds the menu, wakes its behaviours and runs their Start and first updates.
    /// </summary>
    public static void Start()
    {
        Engine.scenes[0] = Menu;
        Engine.scenes[1] = Round;
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>
    /// Splitting drops empty words, so a blank line has no first word and takes the null case; a
    /// command missing an argument throws IndexOutOfRangeException, which Main reports.
    /// </summary>
    public static string Do(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case "click":
                // A UI event: the public method of the active behaviour that has it.
                var b = Engine.Behaviours().First(x => Button(x, w[1]) != null);
                // DoNotWrapExceptions lets an exception from the button's own method reach Main as
                // itself, not inside a TargetInvocationException.
                Button(b, w[1]).Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                break;
            case "key":
                // Enum.Parse here is case-sensitive, and the press is cleared at the end of the
                // next Frame.
                Input.Press(Enum.Parse<KeyCode>(w[1]));
                break;
            case "toggle":
                // Child 0 of mTG is park and child 1 is reverse, as Round adds them; the word on
                // sets isOn, and any other word clears it.
                UnityEngine.Object.FindObjectOfType<Car>().mTG.GetChild(int.Parse(w[1])).GetComponent<Toggle>().isOn = w[2] == "on";
                break;
            case "touch":
                // The pointer stays held at this screen point until release, so SteeringWheel sees
                // the button down on every frame in between.
                Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
                Input.pointerHeld = true;
                break;
            case "release":
                Input.pointerHeld = false;
                break;
            case "axis":
                Input.axes[w[1]] = Number(w[2]);
                break;
            case "frames":
                for (int i = int.Parse(w[1]); i > 0 && !Engine.quit; i--) Engine.Frame();
                break;
            case "show":
                // The screen of M comes first, as its enum name, followed by every active object's
                // texts, images, toggles and bodies.
                return "Scr " + M.Scr + "\n" + Engine.Show();
            case null:
                break;
            default:
                return "Unknown command: " + line + "\n";
        }
        return "";
    }

    /// <summary>
    /// DeclaredOnly keeps inherited public methods out, so only methods that the behaviour's own
    /// class declares count as buttons; two public overloads of one name make GetMethod throw
    /// AmbiguousMatchException.
    /// </summary>
    static MethodInfo Button(MonoBehaviour b, string name) => b.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// The parent is set before the position, so x, y and z are world coordinates even under a
    /// moved parent.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent) => Obj(name, parent).AddComponent<Image>();

    /// <summary>
    /// The box is centred on the object, and x, y and z are its full sizes, so a 2 by 2 by 4.5 box
    /// reaches 2.25 ahead of and behind the centre.
    /// </summary>
    static GameObject Box(GameObject g, float x, float y, float z)
    {
        g.AddComponent<Collider>().size = new Vector3(x, y, z);
        return g;
    }

    static GameObject Table(string name, Transform parent)
    {
        var g = Obj(name, parent);
        for (int i = 0; i < 4; i++) Txt("cell" + i, g.transform);
        return g;
    }

    // Scene 0, the menu: the canvas's children 0, 1 and 2 are the exit, menu and garage panels.
    static void Menu()
    {
        var canvas = Obj("Canvas").AddComponent<Canvas>();
        var c = canvas.transform;
        Txt("Exit", c, "Exit the game? Yes / No");
        var menu = Txt("Menu", c, "Menu").transform;
        var garage = Txt("Garage", c, "Garage").transform;
        // AddComponent runs no Awake while a scene is being built, so filling ButtonScr's fields
        // after adding it works: Frame wakes it only once Menu has returned.
        var s = canvas.gameObject.AddComponent<ButtonScr>();
        s.mCanvas = canvas;
        // The garage's stat bars, at children 1, 3, 5, 7 and 9.
        s.mGC_Value = Obj("Stats", garage);
        for (int i = 0; i < 10; i++)
        {
            var stat = Obj("stat" + i, s.mGC_Value.transform);
            if (i % 2 == 1) Img("bar" + i / 2, stat.transform);
        }
        // Level rows 1..4, row i holding i stars.
        s.Panel = Obj("Levels", menu);
        // Row 0 is built too, with an empty stars object, so each row's index equals its star
        // count.
        for (int i = 0; i < 5; i++)
        {
            var stars = Obj("stars", Img("row" + i, s.Panel.transform).transform);
            for (int j = 0; j < i; j++) Img("star" + j, stars.transform);
        }
        s.mHS_Table2 = Table("Progress", menu);
        s.mHS_Table4 = Table("Records", menu);
        s.mGCSound = Img("Sound", menu);
        s.mGCCoin = Txt("Coins", garage);
        s.mGC_TPlayer = Txt("BuyOrOwned", garage);
        s.mGC_Cost = Obj("Cost", garage);
        Txt("label", s.mGC_Cost.transform, "Price");
        Txt("price", s.mGC_Cost.transform);
        s.mGC_Play = Img("Next", garage).gameObject;
        s.mDoNot = Txt("NotEnough", garage, "Not enough coins. OK").gameObject;
        s.mDoNot.SetActive(false);
        // The shop: child 0 holds the ten car models, child 1 the platform.
        s.mGC_Shop = Obj("Shop");
        var models = Obj("Models", s.mGC_Shop.transform);
        for (int i = 0; i < 10; i++) Obj("model" + i, models.transform);
        Obj("Platform", s.mGC_Shop.transform);
        var camera = Obj("ShopCamera", null, 0, 3, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<Shopcamera>().car = s.mGC_Shop.transform;
        s.mCamera = camera.transform;
    }

    // Scene 1, the game: the player's car, the canvas with its five panels, and Road with its
    // prefabs under an inactive holder, so that only their clones run.
    static void Round()
    {
        // The player's car starts at (-5, 2, 50); the physics step moves it by the Rigidbody
        // velocity that CarController sets.
        var player = Box(Obj("Car", null, -5, 2, 50), 2, 2, 4.5f);
        player.AddComponent<Rigidbody>().mass = 1500;
        var car = player.AddComponent<Car>();
        car.m_Car = player.AddComponent<CarController>();
        player.AddComponent<CarMove>();
        car.mCamera = Obj("Camera").AddComponent<Camera>();

        // GameCanvas shows the child whose index is Scr minus GAMESTART, so these five children
        // must stay in this order: Start, Drive, Pause, Over, Win.
        car.mCanvas = Obj("GameCanvas").AddComponent<GameCanvas>();
        var ui = car.mCanvas.transform;
        Txt("Start", ui, "Play");
        var hud = Obj("Drive", ui).transform;
        Txt("Pause", ui, "Paused");
        Txt("Over", ui);
        Txt("Win", ui);
        car.timeSpd = Obj("TimeSpeed", hud).transform;
        Txt("time", car.timeSpd);
        Txt("speed", car.timeSpd);
        // The wheel's centre at (100, 100) is the screen point around which touch positions are
        // turned into angles.
        car.mSteering = Obj("Wheel", hud, 100, 100).AddComponent<SteeringWheel>();
        car.mTG = Obj("Toggles", hud).transform;
        Obj("park", car.mTG).AddComponent<Toggle>();
        Obj("reverse", car.mTG).AddComponent<Toggle>();

        var road = Obj("Road").AddComponent<Road>();
        road.mCar = player;
        road.tex = Img("Sign", hud);
        road.mWay = Obj("Lanes", hud);
        for (int i = 0; i < 3; i++) Img("lane" + i, road.mWay.transform);
        road.mOpponet = Obj("Traffic");

        var prefabs = Obj("Prefabs").transform;
        // Each prefab keeps its own active flag on, and Instantiate makes its clone a root object,
        // so a clone is active although the holder is not.
        prefabs.gameObject.SetActive(false);
        road.mRoad = Obj("Tile", prefabs);
        road.mRoad.AddComponent<RoadObj>();
        var glow = Obj("Glow", road.mRoad.transform).transform;
        Obj("light0", glow);
        Obj("light1", glow);
        // Barriers about 95 from the centre: box0 at +z, box1 at -z, box2 at +x, box3 at -x.
        var deadend = Obj("deadend", road.mRoad.transform).transform;
        // Each wall is 30 long and 2 thick, so box0 spans x from -15 to 15 and z from 94 to 96.
        Box(Obj("box0", deadend, 0, 2, 95), 30, 4, 2);
        Box(Obj("box1", deadend, 0, 2, -95), 30, 4, 2);
        Box(Obj("box2", deadend, 95, 2, 0), 2, 4, 30);
        Box(Obj("box3", deadend, -95, 2, 0), 2, 4, 30);
        road.mOpps = Obj("Cars", prefabs);
        for (int i = 0; i < 10; i++) Box(Obj("car_0" + i, road.mOpps.transform), 2, 2, 4.5f).AddComponent<opponetConstant>();
        road.mParking = Box(Obj("Parking", prefabs), 4, 1, 8);
        road.mParkStop = Obj("ParkStop", prefabs);
        road.mCoin = Obj("Coin", prefabs);
        road.mCoin.AddComponent<Coin>();
    }
}
