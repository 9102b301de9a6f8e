/*
 * Runs a keyboard-driven Earth–Moon demonstration: Update maps keys 1 through 0 to toggling orbit
 * scripts, freezing or jumping simulated time, and starting coroutines by name. tilt waits on
 * rotateOnSide and toReal waits on rotateOnTop through yield return StartCoroutine, while
 * fadeOrbit, moonCamOut and moonCamIn run alongside. MainCam's MyCameraOrbit is disabled while a
 * coroutine sets the camera pose and is enabled again afterwards. The eclipse coroutines share the
 * static TimeControl.timeScale and read its value as their stage marker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * 세부사항 화면(scene6)을 조작하는 컨트롤러
 */
public class scene6Control : MonoBehaviour {

    public GameObject Earth;
    public GameObject Moon;
    public GameObject MoonDetail;
    public GameObject Sun;
    public GameObject EarthSystem;
    public GameObject MoonSystem;
    public Transform Grid;
    public GameObject SolarSystem;
    public GameObject MainCam;

    public Camera MoonCam;

    /// <summary>
    /// TimeText.displayText on this object is read as the simulated date by both eclipse watchers.
    /// </summary>
    public GameObject TimeManager;
    public GameObject MoonTrail;
    public GameObject EarthTrail;
    /// <summary>
    /// GameObject.Find only returns active objects, so both canvases must be active here or the
    /// .layer access throws.
    /// </summary>
    void Start()
    {
        GameObject.Find("VectorCanvas").layer = 0;
        GameObject.Find("VectorCanvas3D").layer = 0;
    }

    /// <summary>
    /// The else-if chain handles at most one key per frame; the earliest matching branch wins.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown("1"))
        {
            MoonSystem.GetComponent<Modified_Orbit>().enabled = true;
        }
        else if (Input.GetKeyDown("2"))
        {
            MoonSystem.GetComponent<Modified_Orbit>().enabled = false;
        }
        else if (Input.GetKeyDown("3"))
        {
            EarthSystem.GetComponent<Modified_Orbit>().enabled = true;
            MoonSystem.GetComponent<Modified_Orbit>().enabled = true;
        }
        else if (Input.GetKeyDown("4"))
        {
            EarthSystem.GetComponent<Modified_Orbit>().enabled = false;
            MoonSystem.GetComponent<Modified_Orbit>().enabled = false;
        }
        else if (Input.GetKeyDown("5"))
        {
            tiltOrbit();
        }
        else if (Input.GetKeyDown("6"))
        {
            toRealScale();
        }
        else if (Input.GetKeyDown("7"))
        {
            // moveReal jumps the clock to 2011-11-01 first; the watcher then waits for its own
            // threshold to pass.
            moveReal();
            StartCoroutine("slowTotalEclipse");
        }

        else if (Input.GetKeyDown("8"))
        {
            // Key 8 freezes the simulation by disabling the mover and both time components.
            SolarSystem.GetComponent<move>().enabled = false;
            TimeManager.GetComponent<TimeControl>().enabled = false;
            TimeManager.GetComponent<TimeText>().enabled = false;
        }
        else if (Input.GetKeyDown("9"))
        {

            // StartCoroutine runs the watcher up to its first yield at once, so its first check
            // sees TimeText's date from before the jump below.
            StartCoroutine("slowPartialEclipse");
            SolarSystem.GetComponent<move>().enabled = true;
            TimeManager.GetComponent<TimeControl>().enabled = true;
            TimeManager.GetComponent<TimeText>().enabled = true;
            // Dates are passed as yyyyMMdd integers, the same form
            // TimeButtonEventListener.gotoDate builds.
            TimeManager.GetComponent<TimeControl>().JumpDate(20120420);
            TimeManager.GetComponent<TimeText>().jumpTime(20120420);
        }
        else if (Input.GetKeyDown("0"))
        {
            StartCoroutine("setDefault");
        }
    }

    /**
     * 2011년 12월 10일 월식
     */
    IEnumerator slowTotalEclipse()
    {
        // Two-stage watcher: the first time the displayed date passes slowTime, timeScale drops to
        // 0.01, slowTime moves 7 hours later and the camera turns; passing it again with timeScale
        // at 0.01 runs stage two, which ends by restoring 1.0. Example: stage one fires after
        // 06:30 and stage two after 13:30 the same day.
        System.DateTime slowTime = new System.DateTime(2011, 12, 10, 6, 30, 0);

        while (true)
        {

            if (System.DateTime.Compare(TimeManager.GetComponent<TimeText>().displayText, slowTime) > 0)
            {
                // If timeScale already equals 0.01 at the first crossing, stage one is skipped.
                if (TimeControl.timeScale == 0.01f)
                {
                    Debug.Log("slow down 2");
                    TimeControl.timeScale = 0.005f;

                    // WaitForSeconds counts Unity's scaled time (Time.timeScale), not
                    // TimeControl.timeScale.
                    yield return new WaitForSeconds(22);
                    TimeControl.timeScale = 0.01f;
                    yield return new WaitForSeconds(2);
                    TimeControl.timeScale = 1.0f;
                    break;
                }
                else
                {
                    Debug.Log("slow down 1");
                    TimeControl.timeScale = 0.01f;
                    slowTime = slowTime.AddHours(7);
                    MainCam.GetComponent<MyCameraOrbit>().RotateTo(13, -150, 0);
                }
            }
            yield return null;
        }
    }

    /**
     * 2012년 6월 4일 금환일식
     */
    IEnumerator slowPartialEclipse()
    {
        // Same pattern as slowTotalEclipse: stage one after 02:30, stage two after 09:30, and 16
        // seconds at 0.005 instead of 22.
        System.DateTime slowTime = new System.DateTime(2012, 6, 4, 2, 30, 0);

        while (true)
        {

            if (System.DateTime.Compare(TimeManager.GetComponent<TimeText>().displayText, slowTime) > 0)
            {
                if (TimeControl.timeScale == 0.01f)
                {
                    Debug.Log("slow down 2");
                    TimeControl.timeScale = 0.005f;
                    yield return new WaitForSeconds(16);
                    TimeControl.timeScale = 0.01f;
                    yield return new WaitForSeconds(2);
                    TimeControl.timeScale = 1.0f;
                    break;
                }
                else
                {
                    Debug.Log("slow down 1");
                    TimeControl.timeScale = 0.01f;
                    slowTime = slowTime.AddHours(7);
                    MainCam.GetComponent<MyCameraOrbit>().RotateTo(3, 6, 0);
                }
            }
            yield return null;
        }
    }

    /**
     * 궤도선 서서히 지우기
     * 천천히 궤도선을 지워 나타나도록
     */
    IEnumerator fadeOrbit()
    {
        // i steps by 0.01 every 0.02 s, about 100 steps or 2 s; Lerp(4, 0, i²) keeps the width
        // near 4 early and drops it fastest at the end, e.g. 3 at i = 0.5.
        float i = 0;
        while (i < 1)
        {
            MoonSystem.GetComponent<Modified_line_Orbit_dynamic>().orbitLine.lineWidth = Mathf.Lerp(4, 0, i * i);
            EarthSystem.GetComponent<Modified_line_Orbit_static>().orbitLine.lineWidth = Mathf.Lerp(4, 0, i * i);

            i = i + 0.01f;
            yield return new WaitForSeconds(0.02f);
        }

        // Drawing is stopped after the fade, whatever width the last step left.
        MoonSystem.GetComponent<Modified_line_Orbit_dynamic>().orbitLine.StopDrawing3DAuto();
        EarthSystem.GetComponent<Modified_line_Orbit_static>().orbitLine.StopDrawing3DAuto();
    }

    /**
     * 서서히 달 카메라 줌아웃
     */
    IEnumerator moonCamOut()
    {
        // toyMooncam repositions this camera every LateUpdate, so it is disabled first or it would
        // undo the turn.
        MoonCam.GetComponent<toyMooncam>().enabled = false;
        float i = 0;
        Quaternion t_angle = Quaternion.Euler(MoonCam.transform.rotation.eulerAngles + new Vector3(0, -10, 0));

        while (i < 1)
        {
            // Lerp starts from the already-turned rotation each step, so with t = i² over about 50
            // steps the turn converges early.
            MoonCam.transform.rotation = Quaternion.Lerp(MoonCam.transform.rotation, t_angle, i * i);
            i = i + 0.02f;
            yield return new WaitForSeconds(0.02f);
        }
    }

    /**
     * 서서히 달 카메라 줌인
     */
    IEnumerator moonCamIn()
    {
        float i = 0;
        yield return new WaitForSeconds(1);
        // The camera is placed at the Earth system and aimed at the Moon system; that aim is kept
        // as the end pose.
        MoonCam.transform.position = EarthSystem.transform.position;
        MoonCam.transform.LookAt(MoonSystem.transform.position);
        Quaternion t_angle = MoonCam.transform.rotation;
        // Turning 1 degree off the stored aim gives the following Lerp a short pan back onto it.
        MoonCam.transform.Rotate(0, -1, 0);

        yield return new WaitForSeconds(1);

        while (i < 1)
        {
            MoonCam.transform.rotation = Quaternion.Lerp(MoonCam.transform.rotation, t_angle, i * i);
            i = i + 0.02f;
            yield return new WaitForSeconds(0.02f);
        }
    }

    /**
     * 시작위치로 돌아가기
     */
    IEnumerator setDefault()
    {
        float i = 0;
        // The saved flags let an orbit that was stopped be switched off again after the rewind.
        bool isMoonMove = MoonSystem.GetComponent<Modified_Orbit>().enabled;
        bool isEarthMove = EarthSystem.GetComponent<Modified_Orbit>().enabled;
        MoonSystem.GetComponent<Modified_Orbit>().enabled = true;
        EarthSystem.GetComponent<Modified_Orbit>().enabled = true;
        MoonSystem.GetComponent<Modified_Orbit>().isRewinding = true;
        EarthSystem.GetComponent<Modified_Orbit>().isRewinding = true;

        while (i < 1)
        {
            EarthSystem.GetComponent<Modified_Orbit>().pi = Mathf.Lerp(EarthSystem.GetComponent<Modified_Orbit>().pi, 0, i * i);
            MoonSystem.GetComponent<Modified_Orbit>().pi = Mathf.Lerp(MoonSystem.GetComponent<Modified_Orbit>().pi, 0, i * i);

            // The step scales with Time.deltaTime, so the rewind lasts about 1 / 0.3 ≈ 3.3 s at
            // any frame rate; t = i² eases pi from its current value.
            i += 0.3f * Time.deltaTime;
            yield return null;
        }
        EarthSystem.GetComponent<Modified_Orbit>().pi = 0;
        MoonSystem.GetComponent<Modified_Orbit>().pi = 0;
        MoonSystem.GetComponent<Modified_Orbit>().isRewinding = false;
        EarthSystem.GetComponent<Modified_Orbit>().isRewinding = false;

        // Example: after key 2 the Moon orbit was off, so it runs only during the rewind.
        if(!isMoonMove)
        {
            MoonSystem.GetComponent<Modified_Orbit>().enabled = false;
        }

        if(!isEarthMove)
        {
            EarthSystem.GetComponent<Modified_Orbit>().enabled = false;
        }
    }

    /**
     * 카메라의 위치를 태양계 위에서 보고 있는 시점으로 이동시키기
     * 서서히 카메라의 위치 조정
     */
    IEnumerator rotateOnTop()
    {
        float i = 0;

        MainCam.GetComponent<MyCameraOrbit>().disAble();

        while (i < 1)
        {
            // x eases toward 14 and y toward 15.9999 with t = i²; i steps by 0.015 every 0.02 s,
            // about 67 steps or 1.3 s.
            float t_x = Mathf.Lerp(MainCam.transform.position.x, 14, i * i);
            float t_y = Mathf.Lerp(MainCam.transform.position.y, 15.9999f, i * i);
            // z keeps the camera 16 units from (EarthSystem.x, 0, 0), since (x − Ex)² + y² + z² =
            // 256, taking the negative root; the radicand must stay non-negative or Mathf.Sqrt
            // yields NaN.
            MainCam.transform.position = new Vector3(t_x, t_y, -Mathf.Sqrt(16 * 16 - t_y * t_y - (EarthSystem.transform.position.x - t_x) * (EarthSystem.transform.position.x - t_x)));
            MainCam.transform.LookAt(EarthSystem.transform);

            i = i + 0.015f;

            yield return new WaitForSeconds(0.02f);
        }
        // Snaps to y = 15.9999 and z = 0, keeping x, then aims at EarthSystem again.
        MainCam.transform.position = new Vector3(MainCam.transform.position.x, 15.9999f, 0);
        MainCam.transform.LookAt(EarthSystem.transform);
        MainCam.GetComponent<MyCameraOrbit>().enAble();
        MainCam.GetComponent<MyCameraOrbit>().setState();
    }

    /**
     * 카메라의 위치를 태양계 옆에서 보고 있는 시점으로 이동시키기
     */
    IEnumerator rotateOnSide()
    {
        float i = 0;

        MainCam.GetComponent<MyCameraOrbit>().disAble();

        while (i < 1)
        {
            float t_x = Mathf.Lerp(MainCam.transform.position.x, 14, i * i);
            float t_y = Mathf.Lerp(MainCam.transform.position.y, 0, i * i);
            // x is left unchanged here; t_x, easing toward 14, only enters the z formula shared
            // with rotateOnTop.
            MainCam.transform.position = new Vector3(MainCam.transform.position.x, t_y, -Mathf.Sqrt(16 * 16 - t_y * t_y - (EarthSystem.transform.position.x - t_x) * (EarthSystem.transform.position.x - t_x)));
            MainCam.transform.LookAt(EarthSystem.transform);

            i = i + 0.015f;

            yield return new WaitForSeconds(0.02f);
        }
        MainCam.transform.position = new Vector3(MainCam.transform.position.x, 0, -16);
        MainCam.transform.LookAt(EarthSystem.transform);
        MainCam.GetComponent<MyCameraOrbit>().enAble();
        MainCam.GetComponent<MyCameraOrbit>().setState();
    }

    /**
     * 달 궤도의 기울어짐 조정 함수
     */
    void tiltOrbit()
    {
        StartCoroutine("tilt");
    }

    /**
     * 달 궤도의 기울어짐 조정
     */
    IEnumerator tilt()
    {
        // With the camera above the plane, tilting waits until rotateOnSide has lowered it to y =
        // 0.
        if (MainCam.transform.position.y > 0)
        {
            yield return StartCoroutine("rotateOnSide");
        }

        Debug.Log("tilting");
        MoonSystem.GetComponent<Modified_Orbit>().tiltOrbit();
        MoonSystem.GetComponent<Modified_line_Orbit_dynamic>().tilting();
    }

    /**
     * 실제 스케일로 비율 조정
     */
    void toRealScale()
    {
        // Orbit motion and the dynamic line are stopped so that only toReal moves the two systems.
        EarthSystem.GetComponent<Modified_Orbit>().enabled = false;
        MoonSystem.GetComponent<Modified_Orbit>().enabled = false;
        MoonSystem.GetComponent<Modified_line_Orbit_dynamic>().enabled = false;
        // Find only returns active objects, so Cone and MoonCone must be active when this runs.
        GameObject.Find("Cone").SetActive(false);
        GameObject.Find("MoonCone").SetActive(false);

        StartCoroutine("toReal");
    }

    /**
     * 실제 스케일로 비율 조정 코루틴
     */
    IEnumerator toReal()
    {
        // fadeOrbit and moonCamOut run alongside; rotateOnTop is awaited before any scaling
        // starts.
        StartCoroutine("fadeOrbit");
        StartCoroutine("moonCamOut");

        yield return StartCoroutine("rotateOnTop");

        float i = 0, color =0;
        // Index 51864 of EarthPosiData3, scaled by 0.05, is the Earth system's target in this
        // animation; the Moon system's adds its own offset, as after the loop.
        Vector3 m_d = GetComponent<DrawManager>().EarthPosiData3[51864] * 0.05f + GetComponent<DrawManager>().MoonPosiData3[51864] * 0.17f;
        Vector3 e_d = GetComponent<DrawManager>().EarthPosiData3[51864] * 0.05f ;

        MoonCam.orthographicSize = 0.007f;
        // The main camera now points straight down, and its orbit script is disabled so it keeps
        // that view.
        MainCam.transform.eulerAngles = new Vector3(90, 0, 0);
        MainCam.GetComponent<MyCameraOrbit>().enabled = false;

        // i steps by 0.008 every 0.02 s, about 125 steps or 2.5 s; the fixed per-step scale
        // changes add up to roughly −2.5 for Sun, −0.34 for Earth, −0.50 for Moon and +0.075 for
        // MoonDetail.
        while (i < 1)
        {
            Sun.transform.localScale += new Vector3(-0.02f, -0.02f, -0.02f);
            Earth.transform.localScale += new Vector3(-0.0027f, -0.0027f, -0.0027f);
            Moon.transform.localScale += new Vector3(-0.00402f, -0.00402f, -0.00402f);
            MoonDetail.transform.localScale += new Vector3(0.0006f, 0.0006f, 0.0006f);
            // Positions ease toward e_d, m_d and a point 450 above the origin with t = i²,
            // starting from each step's current position.
            EarthSystem.transform.position = Vector3.Lerp(EarthSystem.transform.position, e_d, i * i);
            MoonSystem.transform.position = Vector3.Lerp(MoonSystem.transform.position, m_d, i * i);
            MainCam.transform.position = Vector3.Lerp(MainCam.transform.position, new Vector3(0, 450, 0), i * i);
            color = Mathf.Lerp(0.17647f, 0, i);
            MainCam.GetComponent<Camera>().backgroundColor = new Color(color, color, color, 5); 

            yield return new WaitForSeconds(0.02f);
            i = i + 0.008f;
        }

        // Exact end values are set, since the accumulated steps and Lerp need not land on them.
        Sun.transform.localScale = new Vector3(1, 1, 1);//50
        Earth.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);//370
        Moon.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);//100
        MoonDetail.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);//4
        EarthSystem.transform.position = GetComponent<DrawManager>().EarthPosiData3[51864] * 0.05f;
        MoonSystem.transform.position = GetComponent<DrawManager>().EarthPosiData3[51864] * 0.05f + GetComponent<DrawManager>().MoonPosiData3[51864] * 0.17f;

        Grid.gameObject.SetActive(false);

        // Second phase: moonCamIn runs in parallel while the main camera eases to 3 units above
        // EarthSystem, with a step of 0.007, about 143 steps or 2.9 s.
        i = 0;
        MainCam.GetComponent<MyCameraOrbit>().enabled = false;
        StartCoroutine("moonCamIn");
        while (i < 1)
        {
            yield return new WaitForSeconds(0.02f);
            i = i + 0.007f;
            MainCam.transform.position = Vector3.Lerp(MainCam.transform.position, EarthSystem.transform.position + new Vector3(0, 3f, 0), i * i);
        }
        MainCam.transform.position = EarthSystem.transform.position + new Vector3(0, 3f, 0);


        MainCam.GetComponent<MyCameraOrbit>().enabled = true;

        // Find must run while the canvas is still active; the camera is then parented to
        // EarthSystem, keeping its world position, so it follows the system.
        GameObject.Find("VectorCanvas3D").SetActive(false);
        MainCam.transform.SetParent(EarthSystem.transform);
        GameObject.Find("Earth_detail").GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        GameObject zz = GameObject.Find("imagezzz");
        // Blinks the imagezzz sprite: it is on for odd j, so 4 on-phases over 9 steps of 0.6 s,
        // ending disabled.
        for (int j = 0; j < 9; j++)
        {
            if (j % 2 == 1)
            {
                zz.GetComponent<UI2DSprite>().enabled = true;
            }
            else
            {
                zz.GetComponent<UI2DSprite>().enabled = false;
            }
            yield return new WaitForSeconds(0.6f);
        }
    }

    /**
     * 시작위치로 돌아가기
     * 카메라 시작시 날짜로 점프시킨 다음 시간 점프 기능 킴
     */
    void moveReal()
    {
        // Re-enables time and jumps TimeControl and TimeText to the same date before the trails
        // and mover start.
        TimeManager.GetComponent<TimeControl>().enabled = true;
        TimeManager.GetComponent<TimeText>().enabled = true;
        TimeManager.GetComponent<TimeControl>().JumpDate(20111101);
        TimeManager.GetComponent<TimeText>().jumpTime(20111101);
        Debug.Log(move.count);
        EarthTrail.SetActive(true);
        MoonTrail.SetActive(true);
        SolarSystem.GetComponent<move>().enabled = true;
    }
}
