using UnityEngine;

public class Scene2CameraAlphaControl : MonoBehaviour {

	public Transform target;

	public Vector3 upVector;

	public Shader customShader;


	public Transform Observer;

	// sunset.shaderが当てられているオブジェクトをアサインする
	public GameObject Atmo;


	private float f;

	// Use this for initialization
	void Start () {
		// this tells the camera to render with the custom shader
		this.GetComponent<Camera>().SetReplacementShader (customShader, string.Empty);
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(transform.position.x,transform.position.y,Observer.position.z);

		// カメラ自体のz軸の角度が異常値を取るようなことがあるので矯正
		if (transform.eulerAngles.z > 180) {
			f = 360 - transform.eulerAngles.z;
		} else {
			f = transform.eulerAngles.z;
		}

		//　ここでsunset.shaderが乗ってるオブジェクトの固有変数_Exposureを随時変更する
		Atmo.GetComponent<Skybox>().material.SetFloat("_Exposure", 0.5f + Mathf.Clamp(Mathf.Abs(f / 10), 0, 1.31f));
	}
}
