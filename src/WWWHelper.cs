/*
 * Runs HTTP GET and POST requests as coroutines and reports each finished request to every
 * OnHttpRequest subscriber with the caller's id. The WWW is disposed right after the event, so
 * handlers must read its result during the callback. A request clears isActiveUpdate and sets
 * isCheck, and StopUpdate sets isActiveUpdate. SessionDisconnect does both and also clears isCheck
 * and deactivates KimWordCloseBtn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WWWHelper : MonoBehaviour
{
    public delegate void HttpRequestDelegate(int id, WWW www);
    public event HttpRequestDelegate OnHttpRequest;

    public static WWWHelper instance
    {
        get
        {
            return _instance; 
        }
    }

    private static WWWHelper _instance;

	private bool isCheck;
	
	public GameObject loading;
	public GameObject KimWordCloseBtn;
	
	private bool isActiveUpdate;
	
	private float loadingTime;
	private float time;
	private float i;
	
	private int checkNum;
	
	private int qNum;
	private string correctAnswer;
	private string solveTime;
	private string str;
	
	private float limitTime = 30.0f;
	private int requestId;
	
	private void Awake ()
    {
        _instance = this;
    }

    // HTTP GET
    public void get( int id, string url)
    {
        WWW www = new WWW(url);
        StartCoroutine(WaitForRequest(id, www));
    }

    // HTTP POST
    public void post(int id, string url, IDictionary<string, string> data)
    {
        // Each dictionary entry becomes one form field, sent as the POST body.
        WWWForm form = new WWWForm();
        foreach(KeyValuePair<string, string> post_arg in data)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }
            
        WWW www = new WWW(url, form);
        StartCoroutine(WaitForRequest(id, www));
    }
	
    // wait for HTTP request
    private IEnumerator WaitForRequest(int id, WWW www)
    {
		isActiveUpdate = false;
		isCheck = true;
        yield return www;
        
        // call event
        bool hasCompleteListener = (OnHttpRequest != null);
        if (hasCompleteListener)
        {
            OnHttpRequest(id, www);
        }
                       
        www.Dispose();
    }
	
	public void StopUpdate()
	{
		isActiveUpdate = true;
	}
	
	public void SessionDisconnect()
	{
		KimWordCloseBtn.SetActive(false);
		isActiveUpdate = true;
		isCheck = false;
	}
}
