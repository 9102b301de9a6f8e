// Test helpers standing in for the editor and the player: they build a scene's objects the way a scene
// load would, and press, tap and touch as the player does.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Engine
{
    /// <summary>Resets the engine (unless told not to) and loads the level, built by build.</summary>
    public static void Scene(int level, Action build, bool reset = true)
    {
        if (reset)
            Host.Reset();
        Host.Start(Program.BuildList, (l, n) => { if (l == level) build(); }, level);
    }

    public static GameObject Obj(string name, GameObject parent = null, int layer = 0)
    {
        GameObject go = new GameObject(name);
        go.layer = layer;
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static T Add<T>(this GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    /// <summary>A tap on a UI object: NGUI sends OnClick unless its collider is off.</summary>
    public static void Tap(GameObject go)
    {
        Collider c = go.GetComponent<Collider>();
        if (c == null || c.enabled)
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Host.Step();
    }

    public static void Key(string key)
    {
        Input.Press(key);
        Host.Step();
        Input.Release(key);
        Host.Step();
    }

    /// <summary>The version a local content file holds.</summary>
    public static int Version(string file)
    {
        return SimpleJSON.JSONNode.Parse(File.ReadAllText(file))["version"].AsInt;
    }
}
