/*
 * Plays back Earth and Moon positions from four per-decade tables held by a DrawManager, blending
 * each row with the next by a tick of 0 to 499, and draws the Moon's recent path around Earth with
 * Vectrosity. Start nests the tables so DecadeCount picks one pair; each FixedUpdate spins Earth,
 * places both bodies, steps tick and count by TimeControl.timeScale, then moves to the
 * neighbouring decade table at either end. count, tick and DecadeCount are static, so every
 * instance shares them.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

public class move : MonoBehaviour {


	public Transform earthSys;
	public Transform moonSys;
	public Transform earth;
	public Transform earthRealModel;
	public Transform moon;
	public Transform MoonCam;
	public Transform EarthCam;
	public Projector MoonUmbraProj;
	public DrawManager c;
	public Material lineMaterial;
	public Transform SunSign;

	public static int noonCounter = 6;
	public static float switchNum = 1f;
	public static int count;
	public static int tick;
	public static int prevCount;
	/// <summary>
	/// Highest tick value; the weights maxTick - tick and 1 + tick always sum to 500, so
	/// multiplying by 0.002 gives a plain blend.
	/// </summary>
	private int maxTick = 499;



	private VectorLine line;
	private VectorLine circleLine;
	private VectorLine circleLine2;

	public Color32 topcolor;
	public Color32 bottomcolor;
	public Color32 fadecolor;

	/// <summary>
	/// Moon offsets from Earth, oldest first, added back to Earth's current position each step so
	/// the trail travels with Earth.
	/// </summary>
	List<Vector3> moonOrbitPosi = new List<Vector3>();
	VectorLine moonOrbit;
	Color lineColors;

	public Camera MainCam;

	public static int DecadeCount;

	void Start () {


		// Must specify a RenderMode before using the camera property
		VectorLine.canvas.renderMode = RenderMode.ScreenSpaceCamera;
		VectorLine.SetCanvasCamera (MainCam);


		// 建立路徑之里路徑大小
		moonOrbit = new VectorLine("moonOrbit", new Vector3[360], lineMaterial, 10.0f, LineType.Continuous);
		moonOrbit.SetColor (Color.green);

		line = new VectorLine ("Line", new Vector3[2], lineMaterial,  12.0f, LineType.Continuous);
		line.SetColor (Color.green);
		line.drawTransform = transform;

		moonOrbit.drawTransform = transform;

		circleLine = new VectorLine ("circleLine", new Vector3[100], lineMaterial, 4.0f, LineType.Continuous);
		circleLine.color = Color.green;
		circleLine2 = new VectorLine ("circleLine2", new Vector3[100], lineMaterial,  4.0f, LineType.Continuous);
		circleLine2.color = Color.green;



		// Entries 0 to 3 of each outer list are the decades DecadeCount selects; the earth and
		// moon lists must be added in the same order.
		c.MoonPosiMainData = new List<List<Vector3>> ();
		c.EarthPosiMainData = new List<List<Vector3>> ();

		c.MoonPosiMainData.Add (c.MoonPosiData1);
		c.MoonPosiMainData.Add (c.MoonPosiData2);
		c.MoonPosiMainData.Add (c.MoonPosiData3);
		c.MoonPosiMainData.Add (c.MoonPosiData4);


		c.EarthPosiMainData.Add (c.EarthPosiData1);
		c.EarthPosiMainData.Add (c.EarthPosiData2);
		c.EarthPosiMainData.Add (c.EarthPosiData3);
		c.EarthPosiMainData.Add (c.EarthPosiData4);
	}


	void FixedUpdate () {
		// While paused nothing moves, but both lines are still drawn each step.
		if (!isPlay) {
			moonOrbit.Draw ();
			line.Draw ();
			return;
		}
		//地球自轉
		setRotateAlpha (count - count % 12 + 6);
		RotateEarth ();

		switchNum = TimeControl.timeScale;
		// Blends rows count and count+1: tick 0 gives 499/500 of row count, and tick 499 gives row
		// count+1 exactly; 0.05 is Earth's display scale.
		earthSys.transform.position = (c.EarthPosiMainData [DecadeCount] [count] * (maxTick - tick) +
			c.EarthPosiMainData [DecadeCount] [count + 1] * (1 + tick)) * 0.05f * 0.002f;

		// The moon offset is scaled by 0.178 in scenes whose name contains 5 and by 0.05 in those
		// containing 6; a name with neither leaves moonSys unmoved.
		if (Application.loadedLevelName.Contains ("5")) {
			moonSys.transform.position = earthSys.transform.position +
				(c.MoonPosiMainData [DecadeCount] [count] * (maxTick - tick) + c.MoonPosiMainData [DecadeCount] [count + 1] * (1 + tick)) * 0.178f * 0.002f;
		} else if (Application.loadedLevelName.Contains ("6")) {
			moonSys.transform.position = earthSys.transform.position +
				(c.MoonPosiMainData [DecadeCount] [count] * (maxTick - tick) + c.MoonPosiMainData [DecadeCount] [count + 1] * (1 + tick)) * 0.05f * 0.002f;
		}


		MoonCam.transform.position = earthSys.transform.position * 0.98f;


		// A timeScale of 1 advances one whole row per step and 0.002 advances one tick; values
		// beyond ±1 skip whole rows, and any value not listed leaves tick and count unchanged.
		if (switchNum > 0) {
			if (switchNum == 1) {
				tick += 500;
			} else if (switchNum == 0.5f) {
				tick += 250;
			} else if (switchNum == 0.1f) {
				tick += 50;
			} else if (switchNum == 0.01f) {
				tick += 5;
			} else if (switchNum == 0.002f) {
				tick += 1;
			} else if (switchNum > 1) {
				count += (int)switchNum;
			}
		} else if (switchNum < 0) {
			if (switchNum == -1) {
				tick -= 500;
			} else if (switchNum == -0.5f) {
				tick -= 250;
			} else if (switchNum == -0.1f) {
				tick -= 50;
			} else if (switchNum == -0.01f) {
				tick -= 5;
			} else if (switchNum == -0.002f) {
				tick -= 1;
			} else if (switchNum < -1) {
				count += (int)switchNum;
			}
		}


		// Keeps tick in 0..499 by carrying whole steps into count; a count below 0 from playing
		// backwards is taken into the table before at the end of the step.
		if(tick > maxTick){
			tick -= 500;
			count++;
		}
		else if(tick < 0){
			tick += 500;
			count--;
		}

		if (Application.loadedLevelName == "modi_6") {
			// Puts the sun marker 0.5% of the way from Earth toward the origin, facing the origin.
			SunSign.transform.position = Vector3.Lerp (earthSys.transform.position, Vector3.zero, 0.005f);
			SunSign.transform.LookAt (Vector3.zero, Vector3.up);
		}

		moon.LookAt (earth);
		MoonCam.LookAt (earth);

		//月球軌道繪製
		moonOrbit.points3.Clear();

		//Line
		line.points3[0] = moonSys.transform.position;
		line.points3[1] = new Vector3(moonSys.transform.position.x,earthSys.transform.position.y,moonSys.transform.position.z);

		moonOrbitPosi.Add ((moonSys.transform.position - earthSys.transform.position));

		int moonOrbitCount = moonOrbitPosi.Count;

		for(int x = 0; x < moonOrbitCount;x++){
			moonOrbit.points3.Add (moonOrbitPosi [x] + earthSys.transform.position);
		}
		//用來做漸層的圖，不知為何不能簡單使用lerp
		for(int c = 0; c < moonOrbit.points3.Count-1; c++){
			if(moonOrbit.points3[c].y > earth.position.y){
				moonOrbit.SetColor (Color32.Lerp(fadecolor,topcolor, (float)c/(moonOrbit.points3.Count-1)),c);
			}else{
				moonOrbit.SetColor (Color32.Lerp(fadecolor,bottomcolor, (float)c/(moonOrbit.points3.Count-1)),c);
			}
		}

		// Once the trail passes 200 points the oldest is dropped, so at most 201 points are drawn.
		if (moonOrbitCount > 200) {
			moonOrbitPosi.RemoveAt (0);
		}


		// Draw
		if (isPlay) {
			moonOrbit.Draw ();
			line.Draw ();
		}

		if(tick > maxTick){
			tick -= 500;
			count++;
		}

		// Past the last row index 87659 the next decade table starts at row 0, and before row 0 the
		// one before goes on from its last row; at the ends of the last and first tables it holds.
		if (count > 87659) {
			if (DecadeCount < c.EarthPosiMainData.Count - 1) {
				DecadeCount++;
				count = 0;
			} else {
				count = 87659;
				tick = maxTick;
			}
		} else if (count < 0) {
			if (DecadeCount > 0) {
				DecadeCount--;
				count = 87659;
			} else {
				count = 0;
				tick = 0;
			}
		}


	}

	private float EarthRotateDelta = 0.15900157f;//d
	private float EarthRotateAlpha; //α
	private bool EarthRotateCalcFlag;
	public bool isPlay = true;
	void setRotateAlpha(int noonCount){

		// Needs rows noonCount and noonCount+1, so noonCount must stay below the table length
		// minus one, like count in FixedUpdate.
		Vector3 earthPosi = (c.EarthPosiMainData [DecadeCount] [noonCount] * (maxTick - tick) +
			c.EarthPosiMainData [DecadeCount] [noonCount + 1] * (1 + tick)) * 0.05f * 0.002f; 
		// A is minus the cosine of the angle between Earth's position and the x axis; acos gives 0
		// to 180 degrees, and the sign of z widens this to -180 to 180.
		float A = -earthPosi.x / earthPosi.magnitude; // A
		float B = Mathf.Sqrt(1- A * A);// B
		float C = A / Mathf.Sqrt(1 - EarthRotateDelta * B * B); // C




		EarthRotateAlpha = Mathf.Acos (C) * 180f / Mathf.PI;
		if (earthPosi.z < 0f) {
			EarthRotateAlpha = -EarthRotateAlpha;
		}




		earth.localRotation = Quaternion.Euler (0, EarthRotateAlpha, 0);


	}

	void RotateEarth(){
		//地球自交一周
		earth.Rotate (0, (-30.08772f) * (count % 12 - 6 + tick * 0.002f), 0);
	}

	void interpola(){
		earthSys.transform.position = (c.EarthPosiMainData [DecadeCount] [count] * (maxTick - tick) +
			c.EarthPosiMainData [DecadeCount] [count + 1] * (1 + tick)) * 0.05f * switchNum;

		moonSys.transform.position = earthSys.transform.position + 
			(c.MoonPosiMainData [DecadeCount] [count] * (maxTick - tick) + c.MoonPosiMainData [DecadeCount] [count + 1] * (1 + tick)) * 0.178f * switchNum;
		
		MoonCam.transform.position = earthSys.transform.position * 0.98f;
	}
}
