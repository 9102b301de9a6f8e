/*
 * At start, logs the length of DrawManager's first moon list, its first and last x values, and row
 * 10502.
 */
using UnityEngine;

public class test : MonoBehaviour {

	public DrawManager c;
	// Use this for initialization
	void Start () {
		Debug.Log (c.MoonPosiData1.Count);
		Debug.Log (c.MoonPosiData1 [0].x);
		Debug.Log (c.MoonPosiData1 [c.MoonPosiData1.Count-1].x);
		Debug.Log (c.MoonPosiData1 [10502]);

	}
}
