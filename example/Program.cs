// The start: does Unity's part for the game's scripts. It builds the scenes (Scenes.cs), runs frames and
// passes the player's input, one step an argument:
//   Scene                  loads that scene (Status, Map, Game1 to Game40, Gambling1)
//   Object.Method[:arg]    presses a button: calls that method of the script on that object
//   Object.field=value     sets an inspector value
//   frames:N               runs N frames of 1/30 s
//   hit:Object             the ball touches that object
//   pause                  the application goes to the background
// Object is a name or a "Parent/Child" path; "Name#i" is the i-th (from 0) of the objects that share it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

    public static void Main(string[] args)
    {
        Run(args);
        Console.WriteLine("Level: " + Application.loadedLevelName);
        foreach (Text text in Object.FindObjectsOfType<Text>())
            if (text.gameObject.activeInHierarchy) Console.WriteLine(Path(text.gameObject) + ": " + text.text.Replace("\n", " / "));
        foreach (KeyValuePair<string, object> pref in PlayerPrefs.saved)
            Console.WriteLine("PlayerPrefs " + pref.Key + " = " + pref.Value);
    }

    public static void Run(params string[] steps)
    {
        Scenes.Boot();
        foreach (string step in steps)
        {
            Step(step);
            if (Application.isLoadingLevel) Scenes.Build(Application.loadedLevelName);
        }
        StartScripts();
    }

    static void Step(string step)
    {
        if (step.StartsWith("frames:"))
        {
            for (int i = int.Parse(step.Substring(7)); i > 0; i--) Frame();
            return;
        }
        if (!step.Contains('.') && !step.Contains(':') && step != "pause")
        {
            Application.LoadLevel(step);
            return;
        }
        if (step.Contains('='))
        {
            SetField(step.Substring(0, step.IndexOf('=')), step.Substring(step.IndexOf('=') + 1));
            return;
        }
        StartScripts();
        if (step == "pause")
        {
            foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
                if (go.activeInHierarchy) go.SendMessage("OnApplicationPause", true, SendMessageOptions.DontRequireReceiver);
        }
        else if (step.StartsWith("hit:"))
        {
            Collider2D ball = GameObject.Find("Ball").GetComponent<Collider2D>();
            Find(step.Substring(4)).SendMessage("OnTriggerEnter2D", ball, SendMessageOptions.DontRequireReceiver);
        }
        else
            Press(step.Split(':')[0], step.Contains(':') ? step.Substring(step.IndexOf(':') + 1) : null);
    }

    static void Press(string target, string arg)
    {
        GameObject go = Find(target.Substring(0, target.LastIndexOf('.')));
        Button button = go.GetComponent<Button>();
        if (!go.activeInHierarchy || (button != null && !button.interactable))
        {
            Console.WriteLine(target + ": the button is off");
            return;
        }
        go.SendMessage(target.Substring(target.LastIndexOf('.') + 1), arg == null ? null : int.TryParse(arg, out int n) ? n : arg);
    }

    static void SetField(string target, string value)
    {
        string name = target.Substring(target.LastIndexOf('.') + 1);
        foreach (MonoBehaviour script in Find(target.Substring(0, target.LastIndexOf('.'))).GetComponents<MonoBehaviour>())
        {
            FieldInfo field = script.GetType().GetField(name);
            if (field == null) continue;
            field.SetValue(script, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
            return;
        }
        throw new ArgumentException("No field " + target);
    }

    static void Frame()
    {
        StartScripts();
        Time.deltaTime = Time.timeScale / 30f;
        foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
            if (script.enabled && script.gameObject.activeInHierarchy) script.Invoke("Update", 0);
    }

    // Start before a script's first frame or press
    static void StartScripts()
    {
        bool any = true;
        while (any)
        {
            any = false;
            foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (!script.enabled || !script.gameObject.activeInHierarchy || !started.Add(script)) continue;
                script.Invoke("Start", 0);
                any = true;
            }
        }
    }

    public static GameObject Find(string name)
    {
        string[] parts = name.Split('#');
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
            if (("/" + Path(go)).EndsWith("/" + parts[0])) found.Add(go);
        int index = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        if (index >= found.Count) throw new ArgumentException("No object " + name);
        return found[index];
    }

    static string Path(GameObject go)
    {
        return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }
}
