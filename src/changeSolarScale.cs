/*
 * Animates a solar-system scene between two layouts by moving and rescaling each body toward a
 * marker transform while the camera travels to a matching view. goToOrbitScale and goToTheToyScale
 * chain the private ScaleMove and camera coroutines, waiting on some and running others alongside,
 * and then switch the orbit lines on. monthExplanation and yearExplanation run the OrbitFor1
 * components. Start must cache the components before any public coroutine runs, and every
 * interpolation loop uses cameraMovingSpeed as its rate.
 */
using System.Collections;
using UnityEngine;

public class changeSolarScale : MonoBehaviour {

    /// <summary>
    /// Sets how fast each loop's t grows per second. It must be positive: at zero, t stays 0 and a
    /// loop ends only if its object already sits at the target.
    /// </summary>
    public float cameraMovingSpeed;

    public GameObject moon;
    public GameObject earth;
    public GameObject sun;
    public GameObject earthSystem;
    public GameObject moonSystem;

    public GameObject moon_Toy;
    public GameObject earth_Toy;
    public GameObject sun_Toy;

    public GameObject moon_Real;
    public GameObject earth_Real;
    public GameObject sun_Real;

    public GameObject movingCamera;
    public GameObject solarView_Toy, solarView_Real, solarView_Real_After;

    Modified_line_Orbit_static line_Orbit_static_earth;
    Modified_line_Orbit_dynamic line_Orbit_dynamic_moon;
    OrbitFor1 orbit_Moon, orbit_Earth;

    public GameObject floatingUIPanel;

    /// <summary>
    /// Starts true, and goToTheToyScale sets it false as its last step.
    /// </summary>
    private bool isRealScale = true;
    // Use this for initialization
    IEnumerator Start() {
        // GetComponent runs once here, so the referenced objects must already carry these
        // components when Start runs.
        line_Orbit_static_earth = earth.GetComponent<Modified_line_Orbit_static>();
        line_Orbit_dynamic_moon = moon.GetComponent<Modified_line_Orbit_dynamic>();
        orbit_Moon = moonSystem.GetComponent<OrbitFor1>();
        orbit_Earth = earthSystem.GetComponent<OrbitFor1>();
        yield return 0;
    }

    public IEnumerator goToOrbitScale() {

        // The moon and earth moves are not awaited. They start in the same frame as the sun's move
        // and advance t by the same amounts, so they finish on about the same schedule as the
        // awaited sun move.
        StartCoroutine(ScaleMove(moonSystem.transform, moon_Real.transform));
        StartCoroutine(ScaleMove(earthSystem.transform, earth_Real.transform));

        yield return StartCoroutine(ScaleMove(sun.transform, sun_Real.transform));
        yield return StartCoroutine(cameraMoveWithRotation(movingCamera.transform, solarView_Real.transform));


        line_Orbit_dynamic_moon.enabled = true;
        line_Orbit_static_earth.enabled = true;

        yield return StartCoroutine(cameraRotation(movingCamera.transform, solarView_Real_After.transform));

        yield return 0;
    }

    public IEnumerator goToTheToyScale() {
        StartCoroutine(ScaleMove(moonSystem.transform, moon_Toy.transform));
        StartCoroutine(ScaleMove(earthSystem.transform, earth_Toy.transform));
        StartCoroutine(ScaleMove(sun.transform, sun_Toy.transform));

        // Both orbit lines stay hidden while the bodies shrink, and they are rebuilt below from
        // the new positions.
        line_Orbit_static_earth.orbitLine.active = false;
        line_Orbit_dynamic_moon.orbitLine.active = false;

        floatingUIPanel.GetComponent<TweenAlpha>().enabled = true;

        // Awaiting this camera move also gives the three scale moves, which started this frame at
        // the same speed, time to reach their toy targets before the radii are measured.
        yield return StartCoroutine(cameraMove(movingCamera.transform, solarView_Toy.transform.position));


        line_Orbit_static_earth.radius = Vector3.Distance(sun.transform.position, earthSystem.transform.position);
        // The earth line is redrawn as a circle around the sun's current position, in the plane
        // whose normal is up, with the distance just measured as its radius.
        line_Orbit_static_earth.orbitLine.MakeCircle(sun.transform.position, Vector3.up, line_Orbit_static_earth.radius);
        line_Orbit_static_earth.orbitLine.active = true;

        // The moon line only gets its new radius here. It is not rebuilt with MakeCircle, and it
        // is reactivated one frame end later.
        line_Orbit_dynamic_moon.radius = Vector3.Distance(earthSystem.transform.position, moonSystem.transform.position);
        yield return new WaitForEndOfFrame();
        line_Orbit_dynamic_moon.orbitLine.active = true;
        isRealScale = false;
    }

    /// <summary>
    /// Each frame, position and scale are lerped from their current values toward the target by t
    /// cubed, so the motion starts slow and speeds up. Lerp clamps t, so everything lands on the
    /// target once t reaches 1. Example: at speed 1 and 60 fps, t gains about 0.0167 per frame,
    /// which gives a fraction of about 0.000005 on the first frame and 1 after about 60 frames.
    /// </summary>
    IEnumerator ScaleMove(Transform ObjectTransform, Transform TargetTransform) {
        float t = 0.0f;
        while (true) {

            t += cameraMovingSpeed * Time.deltaTime;
            ObjectTransform.position = Vector3.Lerp(ObjectTransform.position, TargetTransform.position, t * t * t);
            ObjectTransform.localScale = Vector3.Lerp(ObjectTransform.localScale, TargetTransform.localScale, t * t * t);
            // Vector3 == allows a tiny tolerance, so the loop can end just before t reaches 1.
            if (ObjectTransform.position == TargetTransform.position) break;

            yield return new WaitForEndOfFrame();
        }
        yield return 0;
    }

    /// <summary>
    /// Uses the same cubic ease as ScaleMove, but for position only and toward a fixed point.
    /// </summary>
    IEnumerator cameraMove(Transform movingCameraTransform, Vector3 targetPosition) {
        float t = 0.0f;

        while (true) {
            t += cameraMovingSpeed * Time.deltaTime;
            movingCameraTransform.position = Vector3.Lerp(movingCameraTransform.position, targetPosition, t * t * t );
            if (movingCameraTransform.position == targetPosition) break;

            yield return new WaitForEndOfFrame();
        }
        yield return 0;
    }

    /// <summary>
    /// Uses t to the fourth power, so the start is even slower than in the cubic moves.
    /// Vector3.Slerp turns the direction and blends the length around the world origin, so the
    /// camera swings along an arc.
    /// </summary>
    IEnumerator cameraMoveWithRotation(Transform movingCameraTransform, Transform targetTransform) {
        float t = 0.0f;
        bool isEndRotation = false;
        while (true) {

            t += cameraMovingSpeed * Time.deltaTime;
            movingCameraTransform.position = Vector3.Slerp (movingCameraTransform.position, targetTransform.position, t*t*t*t );
            movingCameraTransform.rotation = Quaternion.Lerp(movingCameraTransform.rotation, targetTransform.rotation,t * t * t * t);


            // Quaternion == compares within a small tolerance, so the loop ends once rotation and
            // position match, whatever rounding the Euler angles carry.
            if (movingCameraTransform.rotation == targetTransform.rotation
                && movingCameraTransform.position == targetTransform.position) break;

            yield return new WaitForEndOfFrame();
        }
        yield return 0;
    }

    /// <summary>
    /// A rotation-only version of the quartic ease.
    /// </summary>
    IEnumerator cameraRotation(Transform movingCameraTransform, Transform targetTransform) {
        float t = 0.0f;

        while (true) {
            t += cameraMovingSpeed * Time.deltaTime;
            movingCameraTransform.rotation = Quaternion.Lerp(movingCameraTransform.rotation, targetTransform.rotation, t*t*t*t );
            if (movingCameraTransform.rotation == targetTransform.rotation) break;

            yield return new WaitForEndOfFrame();
        }
        yield return 0;
    }

    public IEnumerator monthExplanation() {
        // The OrbitFor1 components are enabled, and one frame end passes before their Orbit
        // coroutines start.
        orbit_Moon.enabled = true;
        orbit_Earth.enabled = true;

        yield return new WaitForEndOfFrame();
        // The moon orbit runs alongside and only the earth orbit is awaited, so this coroutine
        // ends when the earth's does.
        StartCoroutine(orbit_Moon.Orbit("moon", "month"));
        yield return StartCoroutine(orbit_Earth.Orbit("earth", "month"));
        yield return 0;
    }
    public IEnumerator yearExplanation()
    {
        // Unlike monthExplanation, this does not enable the OrbitFor1 components first.
        StartCoroutine(orbit_Moon.Orbit("moon", "year"));
        yield return StartCoroutine(orbit_Earth.Orbit("earth", "year"));

        yield return 0;
    }
}
