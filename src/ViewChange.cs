/*
 * A camera mover for the object carrying this Camera. Start launches a per-frame loop that polls
 * keys a, b and c. Each branch chains coroutines in a fixed order: first the camera turns toward a
 * marker's rotation. Then it moves and turns toward the target camera's pose. Meanwhile the
 * default camera's viewport slides in or out as a corner inset. Three culling layers are flipped
 * on entry and flipped back on exit. The night and moon views also pause and resume an orbit
 * coroutine through TemporaryCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Camera rig driven by keys a, b and c; each key toggles between the overview and one close view,
/// and while a close view is shown only its own key (back to the overview) is taken.
/// Holding a key re-enters the branch every frame once a transition ends, so a held key flips the
/// view back and forth.
/// </summary>
public class ViewChange : MonoBehaviour {

	public float movingSpeed;
	public float subCameraEmergeSpeed;

	public GameObject defaultViewCamera;
	public GameObject moon_ViewCamera;
	public GameObject earth_DayTimeViewCamera;
	public GameObject earth_NightTimeViewCamera;

	public GameObject Marker_defaultViewCamera;
	public GameObject Marker_moon_ViewCamera;
	public GameObject Marker_earth_DayTimeViewCamera;
	public GameObject Marker_earth_NightTimeViewCamera;

	bool isDefaultView, isMoonView, isEarthDayTimeView, isEarthNightTimeView;
	public GameObject moonSystem;
	Orbit_particularAngle Orbit;
	Camera defaultCamera;
	public GameObject cameras;
	public GameObject ObjectForMoonRotation;

	Coroutine TemporaryCoroutine;

	/// <summary>
	/// The loop is started before Orbit and defaultCamera are fetched. The canvas layer is set only
	/// after the first frame ends, so the "lines" toggles below act on it from then on.
	/// </summary>
	private IEnumerator Start() {
		StartCoroutine(UpdateCoroutine());
		Orbit = moonSystem.GetComponent<Orbit_particularAngle>();
		defaultCamera = defaultViewCamera.GetComponent<Camera>();
		yield return new WaitForEndOfFrame();

		GameObject.Find("VectorCanvas3D").layer = LayerMask.NameToLayer("lines");
		yield return 0;
	}

	IEnumerator UpdateCoroutine() {
		

		while(true) {
			// Each key's guard rejects the other two close views, so only the active view's key or
			// a key from the overview gets through.
			if(Input.GetKey("a") && !isEarthNightTimeView && !isMoonView) {
				if(!isEarthDayTimeView) {

					// XOR toggling means entering and leaving each flip the same three bits, which
					// restores the mask after a round trip.
					cameraLayerToggle("lines");
					cameraLayerToggle("earthShadow");
					cameraLayerToggle("moonShadow");

					// The position move below is not awaited, so it runs alongside the awaited
					// rotation. The flag is set once the rotation ends, even if the move has not
					// finished.
					yield return StartCoroutine(LookRotateSmoothly(Marker_earth_DayTimeViewCamera.transform.rotation));
					
					StartCoroutine(PositionChangeSmoothly(earth_DayTimeViewCamera.transform.position));
					yield return StartCoroutine(LookRotateSmoothly(earth_DayTimeViewCamera.transform.rotation));
					
					StartCoroutine(defaultViewCamera_Emerge(false));
					
					isEarthDayTimeView = true;
				}
				else if(isEarthDayTimeView) {

					// The leave path turns back through the marker with the faster-starting curve,
					// then turns to the default rotation while the move runs alongside.
					StartCoroutine(PositionChangeSmoothly(defaultViewCamera.transform.position));
					yield return StartCoroutine(LookRotateSmoothly_Back(Marker_earth_DayTimeViewCamera.transform.rotation));
					yield return StartCoroutine(LookRotateSmoothly(defaultViewCamera.transform.rotation));
					
					cameraLayerToggle("lines");
					cameraLayerToggle("earthShadow");
					cameraLayerToggle("moonShadow");

					StartCoroutine(defaultViewCamera_Emerge(true));

					isEarthDayTimeView = false;
				}
			}
			else if(Input.GetKey("b") && !isEarthDayTimeView && !isMoonView) {
				if(!isEarthNightTimeView) {
					cameraLayerToggle("lines");
					cameraLayerToggle("earthShadow");
					cameraLayerToggle("moonShadow");

					yield return StartCoroutine(LookRotateSmoothly(Marker_earth_NightTimeViewCamera.transform.rotation));
					
					StartCoroutine(PositionChangeSmoothly(earth_NightTimeViewCamera.transform.position));
					yield return StartCoroutine(LookRotateSmoothly(earth_NightTimeViewCamera.transform.rotation));
					
					isEarthNightTimeView = true;
					
					StartCoroutine(defaultViewCamera_Emerge(false));					
					// Kept so the matching leave branch can stop this exact coroutine; it is also
					// written by the moon branch, which is not entered while this view is shown.
					TemporaryCoroutine = StartCoroutine(Orbit.UpdateCoroutine(false));
				}
				else if(isEarthNightTimeView) {					

					// This stops the orbit coroutine stored on entry before a new one is started
					// with true.
					StopCoroutine(TemporaryCoroutine);
					StartCoroutine(Orbit.UpdateCoroutine(true));

					StartCoroutine(PositionChangeSmoothly(defaultViewCamera.transform.position));
					yield return StartCoroutine(LookRotateSmoothly_Back(Marker_earth_NightTimeViewCamera.transform.rotation));
					yield return StartCoroutine(LookRotateSmoothly(defaultViewCamera.transform.rotation));

					cameraLayerToggle("lines");
					cameraLayerToggle("earthShadow");
					cameraLayerToggle("moonShadow");

					StartCoroutine(defaultViewCamera_Emerge(true));					
					
					isEarthNightTimeView = false;
				}
			}	
			else if(Input.GetKey("c") && !isEarthDayTimeView && !isEarthNightTimeView) {
				if(!isMoonView) {

					cameraLayerToggle("lines");
					cameraLayerToggle("earthShadow");
					cameraLayerToggle("moonShadow");

					yield return StartCoroutine(LookRotateSmoothly(Marker_moon_ViewCamera.transform.rotation));					
					
					StartCoroutine(PositionChangeSmoothly(moon_ViewCamera.transform.position));
					yield return StartCoroutine(LookRotateSmoothly(moon_ViewCamera.transform.rotation));
					
					StartCoroutine(defaultViewCamera_Emerge(false));

					// Parenting to ObjectForMoonRotation makes the camera follow that object's
					// motion while the moon view is shown; it is re-parented to cameras on
					// leaving.
					gameObject.transform.SetParent(ObjectForMoonRotation.transform);
					isMoonView = true;
					
					TemporaryCoroutine = StartCoroutine(Orbit.UpdateCoroutine(false));
				}
				else if(isMoonView) {
					StopCoroutine(TemporaryCoroutine);
					StartCoroutine(Orbit.UpdateCoroutine(true));
					
					gameObject.transform.SetParent(cameras.transform);
					
					StartCoroutine(PositionChangeSmoothly(defaultViewCamera.transform.position));
					yield return StartCoroutine(LookRotateSmoothly_Back(Marker_moon_ViewCamera.transform.rotation));
					yield return StartCoroutine(LookRotateSmoothly(defaultViewCamera.transform.rotation));
					
					StartCoroutine(defaultViewCamera_Emerge(true));
					isMoonView = false;

					cameraLayerToggle("lines");
					cameraLayerToggle("earthShadow");
					cameraLayerToggle("moonShadow");
				}
			}
			// Waits one frame before polling again.
			yield return 0;
		}
	}

	/// <summary>
	/// t grows by deltaTime·movingSpeed, and the lerp factor t⁴ is applied from the current
	/// rotation each frame. With speed 1 at 60 fps, t reaches 0.5 after 30 frames, giving a factor
	/// of 0.0625. At t ≥ 1 the clamped lerp lands on the target and the loop exits. With
	/// movingSpeed 0 the rotation never changes.
	/// </summary>
	IEnumerator LookRotateSmoothly(Quaternion TargetRotation) {
		float t = 0;
		while(true) {
			t += Time.deltaTime * (movingSpeed);
			transform.rotation = Quaternion.Lerp(transform.rotation, TargetRotation, t * t * t * t);
			if(transform.rotation == TargetRotation) break;
			yield return new WaitForEndOfFrame();
		}
		yield return 0;
	}

	IEnumerator LookRotateSmoothly_Back(Quaternion TargetRotation) {
		float t = 0;
		while(true) {
			t += Time.deltaTime * (movingSpeed);
			// The factor t^1.5 starts faster than t⁴: at t = 0.5 it is about 0.354 versus 0.0625.
			transform.rotation = Quaternion.Lerp(transform.rotation, TargetRotation, t * Mathf.Sqrt(t));
			if(transform.rotation == TargetRotation) break;
			yield return new WaitForEndOfFrame();
		}
		yield return 0;
	}

	IEnumerator PositionChangeSmoothly(Vector3 TargetPosition) {
		float t = 0;
		while(true) {
			t += Time.deltaTime * (movingSpeed);
			// The factor t² is clamped by Lerp, so t ≥ 1 sets the target exactly and ends the
			// loop.
			transform.position = Vector3.Lerp(transform.position, TargetPosition, t * t );
			if(transform.position == TargetPosition) break;
			yield return new WaitForEndOfFrame();
		}
		yield return 0;
	}

	void cameraLayerToggle(string layerName) {
		Camera viewCamera = gameObject.GetComponent<Camera>();
		// For example, a layer index of 8 flips bit 256 in the mask.
		viewCamera.cullingMask ^= 1 << LayerMask.NameToLayer(layerName);
	}

	/// <summary>
	/// The rect keeps y 0.7 and size 0.3×0.3, a top-right inset in viewport coordinates. false
	/// slides x to 0.7, on screen, and true slides it to 1, just past the right edge. The clamped
	/// lerp reaches the exact end value once t ≥ 1, so the float comparison ends the loop. With
	/// speed 2 that takes half a second.
	/// </summary>
	IEnumerator defaultViewCamera_Emerge(bool isEmerged) {
		float t = 0;
		Rect targetRect = new Rect();
		if(!isEmerged) {
			while(true) {
				t += Time.deltaTime * subCameraEmergeSpeed;
				targetRect.Set(Mathf.Lerp(defaultCamera.rect.x, 0.7f, t), 0.7f, 0.3f, 0.3f);
				defaultCamera.rect = targetRect;
				if(defaultCamera.rect.x == 0.7f) break;
				yield return new WaitForEndOfFrame();
			}
		}
		else if(isEmerged) {
			while(true) {
				t += Time.deltaTime * subCameraEmergeSpeed;
				targetRect.Set(Mathf.Lerp(defaultCamera.rect.x, 1f, t), 0.7f, 0.3f, 0.3f);
				defaultCamera.rect = targetRect;
				if(defaultCamera.rect.x == 1f) break;
				yield return new WaitForEndOfFrame();
			}
		}
		yield return 0;
	}
}
