/*
 * Moves the scene-two lesson through its lighting stages and keeps its objects in step. Each pass
 * of SceneStateMachine runs the action for the current stateIndex, bumps the index and then
 * advances visualNovelUI, so the stages run 1, 2, 3 in that order. Stage one lights the scene
 * flatly with the diffuse material and no flares. Stage two restores the textured materials,
 * flares, shadows, observer cameras and moon dragging, and removes the blockers; stage three opens
 * the tutorial. Start must run first, because state_ShadowOn uses the cached moon_touch_moving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIFunctions_scene2 : MonoBehaviour {

    public GameObject SolarSystem_Toy;
    moon_Touch_Moving moon_touch_moving;

    public GameObject ObjectForMoonRotation;
    LookAt lookat_Moon;

    public GameObject planetLookingCamera;

    public GameObject Sun;
    public GameObject BrightEarth;
    public GameObject Earth;

    public GameObject BrightMoon;
    public GameObject Moon;

    public GameObject DirectionalLight_Earth;
    public GameObject DirectionalLight_Moon;

    public GameObject Shadow_Earth;
    public GameObject Shadow_Moon;

    public GameObject Projector_EarthShadow;

    public GameObject bg_LightOn;
    public GameObject bg_LightOff;

    public GameObject Main_Light;

    public GameObject blackBackgroundPanel;
    public GameObject novelScriptObject;

    public GameObject lightButton_Off;
    public GameObject lightButton_On;



    public Camera ObservCam;
    public Camera AtmoCam;
    public GameObject Observer;
    public GameObject Tutorial;
    public visualNovelUI_Ver2 visualNovelUI;

    public GameObject backGroundSprite;

    public GameObject blocker_earth;
    public GameObject blocker_sun;
    public GameObject blocker_moon;

    public UISprite TutorialBtn;


    public GameObject light;
    public GameObject SunMaterial;
    public Material sunMat;
    public Material earthMat;
    public Material moonMat;
    public Material diffuse;

    public GameObject flare1;
    public GameObject flare2;
    public GameObject flare3;


    /// <summary>
    /// Starts at 1; at values past 3, SceneStateMachine does nothing but yield.
    /// </summary>
    public int stateIndex = 1;


    IEnumerator Start()
    {

        lookat_Moon = ObjectForMoonRotation.GetComponent<LookAt>();
        moon_touch_moving = SolarSystem_Toy.GetComponent<moon_Touch_Moving>();

        yield return 0;
    }

    //스테이트 인덱스를 증가시켜준다.
    //visualNovelUI에 있는 visualNovelStateMachine()을 실행시켜줌..

	IEnumerator SceneStateMachine()
    {
		Debug.Log("stateIndex : " + stateIndex);
        // Each call runs one stage only; e.g. at 2 it turns shadows on, sets the index to 3 and
        // then asks the novel UI for its next line.
        if (stateIndex == 1)
        {
            state_LightOff();
            stateIndex++;
			//state index를 2로 하고 visual novel State Machine을 실행하겠다.
            this.visualNovelUI.visualNovelStateMachine();
			lightButton_Off.SetActive(false);
            
        }
        else if (stateIndex == 2)
        {
            state_ShadowOn();
            stateIndex++;
			//state index를 3로 하고 visual novel State Machine을 실행하겠다.
            this.visualNovelUI.visualNovelStateMachine();
			lightButton_On.SetActive(false);
        }
		else if (stateIndex == 3) 
		{
			stateIndex++;
			ShowTutorial ();
			this.visualNovelUI.visualNovelStateMachine ();
		}
		
        yield return 0;
    }
  
    void state_OnlyLightOn()
    {
    }

    //Light가 해제되었을 때, 불이 밝게, 그림자 없이 보임
	public void state_LightOff()
	{
		Debug.Log ("state_LightOff");
		Main_Light.transform.rotation = Quaternion.Euler(0,90,0);
		lightButton_Off.SetActive(false);
        visualNovelUI.UnLock();

		// Every body gets the same diffuse material and the flares go off, so the scene shows no
		// sun glow until state_ShadowOn puts back sunMat, earthMat and moonMat.
		SunMaterial.GetComponent<MeshRenderer> ().material = diffuse;
		Earth.GetComponent<MeshRenderer> ().material = diffuse;
		Moon.GetComponent<MeshRenderer> ().material = diffuse;
		flare1.SetActive (false);
		flare2.SetActive (false);
		flare3.SetActive (false);
	}
    //Light가 해제된 후 그림자가 있는 상황
    public void state_ShadowOn()
	{

		Shadow_Earth.SetActive (true);
		Shadow_Moon.SetActive (true);
		moon_touch_moving.enabled = true;
        // Both extra cameras are switched on and AtmoCam's view-size component is shown together
        // with the Observer, so the viewpoint appears in the same step as the shadows.
        AtmoCam.enabled = true;
        ObservCam.enabled = true; 
		AtmoCam.GetComponent<CameraViewSizeControl> ().Show ();

		Observer.SetActive (true);
		lightButton_On.SetActive(false);
		planetLookingCamera.SetActive(true);
        visualNovelUI.UnLock();
		SunMaterial.GetComponent<MeshRenderer> ().material = sunMat;
		Earth.GetComponent<MeshRenderer> ().material = earthMat;
		Moon.GetComponent<MeshRenderer> ().material = moonMat;
		flare1.SetActive (true);
		flare2.SetActive (true);
		flare3.SetActive (true);

		// Removing the three blockers, and re-enabling the tutorial button's collider with a white
		// tint, lets those objects take clicks again.
		blocker_earth.SetActive (false);
		blocker_moon.SetActive (false);
		blocker_sun.SetActive(false);
		TutorialBtn.GetComponent<BoxCollider> ().enabled = true;
		TutorialBtn.color = Color.white;
	}


    //튜토리얼 버튼이 꺼지게
	public void HideTutorial () 
	{
		Tutorial.SetActive(false);
	}
    //튜토리얼 띄우기
	public void ShowTutorial () 
	{
		// The content collider is off while the tutorial shows, and Recovery on the
		// visualNovelFunction_scene_2 attached to this same object resets its touch-hint sprites.
		visualNovelUI.contentCollider.enabled = false;
		Tutorial.SetActive (true);
		this.gameObject.GetComponent<visualNovelFunction_scene_2> ().Recovery ();
	}
    void lightButtonOn()
    {
        lightButton_On.SetActive(true);    
    }
    void lightButtonOff()
    {
        lightButton_Off.SetActive(true);
    }
	void Toggle(Camera camera, string layerName) 
	{
	}
}
