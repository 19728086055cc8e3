/// <summary>
/// Drives a vehicle from on-screen controls and decides how each level ends. Button handlers set
/// is_Press and is_Break, and while M.Scr is GAMEPLAY, FixedUpdate passes them with the
/// steering-wheel angle to m_Car.Move; when the first toggle under mTG is on, the car is held
/// braked and checked for a stop inside a "Parking" object. Each physics step also adds up distance
/// and tests the level's row of M.CHAL against distance, time, coins, crossed cars and speed. The
/// result goes to gameOver or gameWin, which share common for totals, camera and saving. After a
/// loss or win the camera orbits the car until GOCount reaches 100 and the canvas screen is set.
/// </summary>
public class Car : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Scales the raw wheel angle into Move's steering input, so a wheel angle of 90 gives 0.45.
    /// </summary>
    private float maxSteeringAngle = 0.005f;

    public UnityEngine.Camera mCamera;
    public UnityEngine.Transform timeSpd;
    public GameCanvas mCanvas;
    public SteeringWheel mSteering;
    public UnityEngine.Transform mTG;

    /// <summary>
    /// Brake input for Move: 1 while the brake button is held, otherwise 0.
    /// </summary>
    private float is_Break;
    /// <summary>
    /// Throttle input passed to Move twice: 1 forward, -1 when the reverse toggle is on, 0 when
    /// released.
    /// </summary>
    private float is_Press;
    private int GOCount;
    /// <summary>
    /// Position at the previous physics step, used to add up travelled distance.
    /// </summary>
    private UnityEngine.Vector3 lastPosition;
    private UnityEngine.AudioSource MusicCrash;

    private UnityEngine.AudioSource MusicBreak;

    public CarController m_Car;
    /// <summary>
    /// Physics-step counter that throttles HUD refreshes; common resets it to 0.
    /// </summary>
    private int count;

    float sxx = 0.1f, syy = 0.013f, szz = 0.1f;
    private void Awake()
    {
        // The screen stays on while driving.
        UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
        // Without sound the two sources stay null, which is why every Play call checks for null
        // first.
        if (M.setSound)
        {
            MusicCrash = gameObject.AddComponent<UnityEngine.AudioSource>();
            MusicCrash.clip = UnityEngine.Resources.Load("Sound/crash") as UnityEngine.AudioClip;
            MusicBreak = gameObject.AddComponent<UnityEngine.AudioSource>();
            MusicBreak.clip = UnityEngine.Resources.Load("Sound/skid") as UnityEngine.AudioClip;
        }
        M.LoadFbFull(gameObject);
        // vSync must be off, or Unity ignores targetFrameRate.
        UnityEngine.QualitySettings.vSyncCount = 0;
        UnityEngine.Application.targetFrameRate = 50;
    }

    private void Start()
    {
        is_Break = 0;
        is_Press = 0;
        transform.position = new UnityEngine.Vector3(-5, 2, 50);
        // setCamera increments this first, so 0 selects case 1, the view 6 up and 18 behind.
        M.mGCamera = 0;
        UnityEngine.Time.timeScale = 1;
        // Set after the spawn move so the first step adds no distance.
        lastPosition = transform.position;
        setCamera();
    }

    private void OnCollisionEnter(UnityEngine.Collision col)
    {
        // Matches by substring, so any object whose name contains one of these words counts.
        if (col.gameObject.name.Contains("RailingMesh")
            || col.gameObject.name.Contains("car_0")
            || col.gameObject.name.Contains("box"))
        {
            // Counted on every such hit, but gameOver only ends the level once, while in GAMEPLAY.
            M.Accident++;
            if (MusicCrash != null)
            {
                MusicCrash.Play();
            }
            gameOver();
        }
    }

    void FixedUpdate()
    {
        // Outside play nothing below runs, including the Escape check.
        if (M.Scr != M.ScrGame.GAMEPLAY)
        {
            setStop();
            if (M.Scr == M.ScrGame.GAMEOVER || M.Scr == M.ScrGame.GAMEWIN)
            {
                m_Car.Move(0, 0, 0, 1);
                mCamera.transform.LookAt(transform);
                // Orbits the car at 20 degrees per second.
                mCamera.transform.RotateAround(transform.position, UnityEngine.Vector3.up, UnityEngine.Time.deltaTime * 20);
                if (GOCount == 100)
                {
                    mCanvas.SetScreen();
                }
                GOCount++;
            }
            return;
        }

        // In park mode the car is held at zero input with full brake.
        if (mTG.GetChild(0).GetComponent<UnityEngine.UI.Toggle>().isOn)
        {
            m_Car.Move(0, 0, 0, 1);
        }
        else
        {
            m_Car.Move(mSteering.GetAngle() * maxSteeringAngle, is_Press, is_Press, is_Break);
        }

        // challange
        int lvl = M.Level % M.Lvl;
        M.mDistance += UnityEngine.Vector3.Distance(transform.position, lastPosition) * .2f;
        lastPosition = transform.position;
        // Each column only counts when its value is above 0: 0 distance, 1 seconds since M.mTime,
        // 2 coins, 5 crossed cars, each multiplied by its own factor; reaching a parking spot also
        // ends the level.
        if (M.mDistance > M.CHAL[lvl, 0] * M.DIS && M.CHAL[lvl, 0] > 0
            || UnityEngine.Time.timeSinceLevelLoad >= M.mTime + M.CHAL[lvl, 1] * M.TIM && M.CHAL[lvl, 1] > 0
            || M.mGCoin >= M.CHAL[lvl, 2] * M.CIN && M.CHAL[lvl, 2] > 0
            || M.Parking
            || (M.mCrossCar >= M.CHAL[lvl, 5] * M.CIN && M.CHAL[lvl, 5] > 0))
        {
            // Levels with a coin, column 4 or crossing goal lose if distance or time ran out,
            // otherwise win; for example, with a time limit and a coin goal, collecting the coins
            // first wins. Levels without such goals win on any trigger.
            if (M.CHAL[lvl, 2] > 0
                || M.CHAL[lvl, 4] > 0
                || M.CHAL[lvl, 5] > 0)
            {
                if ((M.mDistance >= M.CHAL[lvl, 0] * M.DIS && M.CHAL[lvl, 0] > 0)
                    || (UnityEngine.Time.timeSinceLevelLoad >= M.mTime + M.CHAL[lvl, 1] * M.TIM && M.CHAL[lvl, 1] > 0))
                {
                    gameOver();
                }
                else
                {
                    gameWin();
                }
            }
            else
            {
                gameWin();
            }
        }
        // Column 3 is a speed cap; going above it in scaled speed loses the level.
        if (M.CHAL[lvl, 3] > 0)
        {
            if (M.CHAL[lvl, 3] < transform.GetComponent<UnityEngine.Rigidbody>().velocity.magnitude * M.SPD)
            {
                gameOver();
            }
        }

        // Park
        if (mTG.GetChild(0).GetComponent<UnityEngine.UI.Toggle>().isOn)
        {
            if (M.canNo == 4 || M.canNo == 5 || M.canNo == 8)
            {
                sxx = 3;
                syy = 3;
                szz = 3;
            }
            else
            {
                sxx = 1.1f;
                syy = 1.1f;
                szz = 1.1f;
            }

            // Probes a radius-1 sphere at ground height under the car.
            UnityEngine.Collider[] cols = UnityEngine.Physics.OverlapSphere(new UnityEngine.Vector3(transform.position.x, 0, transform.position.z), 1);
            for (int i = 0; i < cols.Length; i++)
            {
                if (cols[i].transform.name.Contains("Parking"))
                {
                    float rr = 1;
                    // The car's centre must lie strictly within 1 unit of the spot's centre on
                    // both x and z.
                    if (cols[i].transform.position.x - rr < transform.position.x)
                    {
                        if (cols[i].transform.position.x + rr > transform.position.x)
                        {
                            if (cols[i].transform.position.z - rr < transform.position.z)
                            {
                                if (cols[i].transform.position.z + rr > transform.position.z)
                                {
                                    M.Parking = true;
                                }
                            }
                        }
                    }
                }
            }
        }


        // The HUD is rewritten only every tenth step.
        if (count % 10 == 0)
        {
            int aa = (int)(UnityEngine.Time.timeSinceLevelLoad - M.mTime);
            // Formats elapsed seconds as zero-padded mm:ss, so 125 seconds shows "02:05".
            timeSpd.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = (aa / 60 < 10 ? "0" : "") + aa / 60 + ((aa % 60 < 10) ? ":0" : ":") + aa % 60;
            aa = (int)(transform.GetComponent<UnityEngine.Rigidbody>().velocity.magnitude * M.SPD);
            timeSpd.GetChild(1).GetComponent<UnityEngine.UI.Text>().text = (aa < 10 ? "0" : "") + aa.ToString() + " km/h";
			
			
            // Keeps the highest whole-number speed reached.
            if(M.MaxSpeed<(int)(transform.GetComponent<UnityEngine.Rigidbody>().velocity.magnitude * M.SPD))
            {
                M.MaxSpeed = (int)(transform.GetComponent<UnityEngine.Rigidbody>().velocity.magnitude * M.SPD);
            }
			
        }
        count++;

        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
        {
            M.Scr = M.ScrGame.GAMEPAUSE;
            // A time scale of 0 also stops FixedUpdate until play resumes.
            UnityEngine.Time.timeScale = 0;
            mCanvas.SetScreen();
        }
    }


    void wheelAnimation()
    {

    }

    public void OnPerking()
    {
    }

    public void OnReverser()
    {
    }
    public void OnNutral()
    {
    }
    public void OnDriving()
    {
    }
    public void OnBreakDown()
    {
        is_Break = 1;
        // The skid sound starts only above speed 1 and never over itself.
        if (transform.GetComponent<UnityEngine.Rigidbody>().velocity.magnitude > 1 && MusicBreak != null && !MusicBreak.isPlaying)
        {
            MusicBreak.Play();
        }
    }
    public void OnBreakUp()
    {
        is_Break = 0;
        m_Car.breakUp();
    }
    public void OnAccDown()
    {
        // The second toggle under mTG selects reverse.
        if (mTG.GetChild(1).GetComponent<UnityEngine.UI.Toggle>().isOn)
        {
            is_Press = -1;
        }
        else
        {
            is_Press = 1;
        }
        m_Car.breakUp();
    }
    public void OnAccUp()
    {
        is_Press = 0;
    }

    void setStop()
    {

    }

    private void gameOver()
    {
        // The guard makes any later loss or win in the same run a no-op.
        if (M.Scr == M.ScrGame.GAMEPLAY)
        {
            M.MossionLoose++;
            common();
            M.Scr = M.ScrGame.GAMEOVER;
            GOCount = 0;
        }
    }

    private void gameWin()
    {
        if (M.Scr == M.ScrGame.GAMEPLAY)
        {
            // Incremented before common, so the saved state already counts the new level.
            M.Level++;
            common();
            M.Scr = M.ScrGame.GAMEWIN;
            setStop();

            // Integer division: level 12 unlocks 2.
            M.UnlockLevel = M.Level / 5;
        }
    }

    private void common()
    {
        // Bonus coins are the distance divided by 19, truncated, so 100 gives 5.
        M.Bounc = (int)(M.mDistance / 19);
        M.mCoin += M.Bounc;

        M.TravelDistsance += M.mDistance;
        M.PerfectTurn += UnityEngine.Random.Range(0, M.RoadNo);
        M.AvgSpeed += (int)(UnityEngine.Time.timeSinceLevelLoad - M.mTime);
        
        // setCamera increments this to 3, selecting case 0, the high view pitched 36 degrees down.
        M.mGCamera = 2;
        setCamera();

        M.AchivemtUpdate();
        M.PostToLeaderboard();
        M.Save();
        count = 0;
    }

    public void setCamera()
    {
        // Indexed by M.canNo in case 2; each entry times 0.1 is how far the camera sits ahead of
        // the car's origin, so an entry of 36 gives 3.6 units.
        byte[] zz = { 10, 10, 10, 10, 36, 51, 21, 2, 44, 1 };
        M.mGCamera++;
        // Uses only the car's yaw, so its pitch and roll never tilt the camera offsets.
        UnityEngine.Quaternion Giravolta = UnityEngine.Quaternion.Euler(0f, transform.eulerAngles.y, 0f); // Giravolta significa rotação
        switch (M.mGCamera % 3)
        {
            case 0:
                mCamera.transform.position = transform.position;
                mCamera.transform.position -= Giravolta * new UnityEngine.Vector3(0, -11, 14);
                mCamera.transform.rotation = UnityEngine.Quaternion.Euler(36, transform.eulerAngles.y, 0);
                break;
            case 1:
                mCamera.transform.position = transform.position;
                mCamera.transform.position -= Giravolta * new UnityEngine.Vector3(0, -6, 18);
                mCamera.transform.rotation = UnityEngine.Quaternion.Euler(0, transform.eulerAngles.y, 0);
                break;
            case 2:
                mCamera.transform.position = transform.position;
                mCamera.transform.position -= Giravolta * new UnityEngine.Vector3(0, -0.6f, -(zz[M.canNo] * .1f));
                mCamera.transform.rotation = UnityEngine.Quaternion.Euler(0, transform.eulerAngles.y, 0);
                break;
        }
    }



}
