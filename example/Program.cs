// The start. The game is a set of engine scripts; the engine (the host) is stood in for and its scenes are
// not written. This program does the host's part and no more: it sets up the stand-in device, writes the
// device data the phone's native side would write, starts the server stand-in, builds the first scene the
// way the engine would and runs frames until the engine has loaded the next scene, then prints what the
// launch did.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Server;
using UnityEngine;

public static class Program
{
    /// <summary>The build list: content scene N sits at index N + 1.</summary>
    public static readonly string[] BuildList = { "Logo", "main", "Scene1", "Scene2", "Scene3", "Scene4", "Scene5", "modi_6", "quiz", "credit" };

    public const string AppFolder = "com.dorlefen.solareclipse/files/";

    /// <summary>
    /// Resets the engine and sets the device up: the screen, and a new temp folder holding the app's
    /// data paths and the two sdcard roots, with the app's files folder made under the first root
    /// only. Returns the temp folder.
    /// </summary>
    public static string SetUpDevice(int width = 1280, int height = 720)
    {
        Host.Reset();
        Screen.SetResolution(width, height, true);
        string root = Path.Combine(Path.GetTempPath(), "solareclipse-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = Path.Combine(root, "persistent");
        Application.dataPath = Path.Combine(root, "data");
        Directory.CreateDirectory(Application.persistentDataPath);
        Directory.CreateDirectory(Application.dataPath);
        Directory.CreateDirectory(Path.Combine(root, "sdcard/", AppFolder));
        return root;
    }

    /// <summary>The file the phone's native side writes for the game: push ID and language.</summary>
    public static void WriteDeviceData(string pushId, string lang)
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "deviceData.txt"), "pushID:" + pushId + "\nlang:" + lang + "\n");
    }

    /// <summary>The first scene: one "GameManager" holding GlobalValue, pointed at the server stand-in and
    /// the device's sdcard roots, GlobalMethod, WWWHelper and Initialize.</summary>
    public static void BuildFirstScene(string deviceRoot, string serverUrl)
    {
        GameObject manager = new GameObject("GameManager");
        GlobalValue value = manager.AddComponent<GlobalValue>();
        value.local_File_URL = Path.Combine(deviceRoot, "sdcard") + "/";
        value.local_File_URL2 = Path.Combine(deviceRoot, "sdcard2") + "/";
        value.dorlefen_URL = serverUrl;
        value.dataThrowURL = serverUrl + "useranswer.php";
        manager.AddComponent<GlobalMethod>();
        manager.AddComponent<WWWHelper>();
        manager.AddComponent<Initialize>();
    }

    public static string ServerData
    {
        get { return Path.Combine(AppContext.BaseDirectory, "ServerData"); }
    }

    public static void Main(string[] args)
    {
        string pushId = args.Length > 0 ? args[0] : "example-push-id";
        string lang = args.Length > 1 ? args[1] : "ko";

        string root = SetUpDevice();
        WriteDeviceData(pushId, lang);
        using StubServer server = new StubServer(ServerData);
        server.Start();
        Console.WriteLine("Server stand-in at " + server.Url + ", device folder " + root);

        string files = Path.Combine(root, "sdcard/", AppFolder);
        Dictionary<string, string> versions = new Dictionary<string, string>();
        Host.Start(BuildList, (level, name) =>
        {
            if (level == 0)
                BuildFirstScene(root, server.Url);
        });
        // Frames run until the engine has loaded scene 1, watching the local content files change.
        Host.RunUntil(() =>
        {
            foreach (string kind in new[] { "question", "credit" })
            {
                string file = Path.Combine(files, "com_dorlefen_solareclipse_" + kind + ".json");
                string version = File.Exists(file) ? Version(file) : null;
                if (version != null && (!versions.ContainsKey(kind) || versions[kind] != version))
                {
                    Console.WriteLine("[host] at " + Time.time.ToString("0.00") + " s the local " + kind + " file has version " + version + (kind == "credit" ? ": " + Entries(file) : ""));
                    versions[kind] = version;
                }
            }
            return Application.loadedLevel == 1;
        }, 20f);

        Console.WriteLine();
        Console.WriteLine("Prefs: " + string.Join(", ", PlayerPrefs.All().Select(p => p.Key + "=" + p.Value)));
        Console.WriteLine("deviceData.txt still there: " + File.Exists(Path.Combine(Application.persistentDataPath, "deviceData.txt")));
        foreach (string file in Directory.GetFiles(files))
            Console.WriteLine("Local file " + Path.GetFileName(file) + ", version " + Version(file));
        Console.WriteLine("Answers the server received: " + server.Posts.Count);
        foreach (Post post in server.Posts)
            Console.WriteLine("  " + post.Path + " " + string.Join("&", post.Fields.Select(f => f.Key + "=" + f.Value)));
        Console.WriteLine("Java plugin calls: " + string.Join(", ", AndroidJavaClass.Calls.Select(c => c.method)));
        Console.WriteLine("Scene now: " + Application.loadedLevel + " \"" + Application.loadedLevelName + "\" at " + Time.time.ToString("0.00") + " s");
    }

    /// <summary>A credit file's entries after "version": each title, and its text where it has one.</summary>
    static string Entries(string file)
    {
        using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file).TrimStart('\uFEFF'));
        return string.Join(", ", doc.RootElement.EnumerateObject().Skip(1).Select(e => e.Value.GetProperty("title") + (e.Value.TryGetProperty("text", out JsonElement text) ? " " + text : "")));
    }

    static string Version(string file)
    {
        using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file).TrimStart('\uFEFF'));
        return doc.RootElement.GetProperty("version").ToString();
    }
}
