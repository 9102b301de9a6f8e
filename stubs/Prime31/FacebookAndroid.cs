// Stand-in for the Prime31 Facebook plugin for Android (a social service: a plain stand-in). It records and
// logs the calls; nothing is posted.
using System.Collections.Generic;
using UnityEngine;

public static class FacebookAndroid
{
    public static readonly List<string> Calls = new List<string>();

    public static void init(bool printDebugToLogcat)
    {
        Record("init(" + printDebugToLogcat + ")");
    }

    public static void showDialog(string dialogType, Dictionary<string, string> options)
    {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> pair in options)
        {
            pairs.Add(pair.Key + "=" + pair.Value);
        }
        Record("showDialog(" + dialogType + ", " + string.Join("&", pairs) + ")");
    }

    static void Record(string call)
    {
        Calls.Add(call);
        Debug.Log("[FacebookAndroid] " + call);
    }
}
