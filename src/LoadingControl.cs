/*
 * Rotates this object 30 degrees per second about z while QuizDataLoader's isLoading is still
 * false; Parsing sets it true, which stops the spin.
 */
using UnityEngine;

public class LoadingControl : MonoBehaviour 
{
	private float loadingTime;
	private float time;
	private GameObject loading;
	
	private bool isNotCheck;

	 void Awake()
	{
		loading = this.gameObject;
	}
	
	void Update ()
	{
		if (isNotCheck)
		{
			loading.SetActive(false);
		}
		
		if ( ! QuizDataLoader.instance.isLoading )
		{
			loadingTime -= Time.deltaTime * 30f;
        	loading.transform.localEulerAngles = new Vector3(0, 0, loadingTime);
			time += Time.deltaTime;
		}
	}
}
