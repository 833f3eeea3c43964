// The start: plays Unity's part. It loads the scene that the code asks for, runs Awake, Start and
// Update and the Invoke timers through the engine stand-in, and takes typed commands, one a line, in
// place of a user's touches (see README). After each command it prints what the scripts and the
// stand-ins printed, and every object shown or hidden, Text changed and object turned.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Session
{
    static Dictionary<GameObject, (bool active, string text, Quaternion rotation)> seen = new Dictionary<GameObject, (bool, string, Quaternion)>();

    public static void Main()
    {
        Start("MainMenu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try
            {
                Command(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("cannot take \"" + line + "\": " + e.GetBaseException().Message);
            }
        }
    }

    public static void Start(string scene)
    {
        Host.loader = Load;
        Application.LoadLevel(scene);
        Settle();
    }

    public static void Command(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var argument = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "key":
                Host.keyReleased = Enum.Parse<KeyCode>(argument);
                break;
            case "wait":
                for (int i = 0; i < Math.Round(float.Parse(argument) * 10); i++) Host.Frame(0.1f);
                break;
            case "set":
                // Stands in for the enemies', the player's and the privacy panel's scripts.
                var field = typeof(GameConstants).GetField(argument) ?? throw new ArgumentException("no GameConstants field " + argument);
                field.SetValue(null, Convert.ChangeType(words[2], field.FieldType));
                break;
            default:
                Press(words[0], argument);
                break;
        }
        Settle();
    }

    // Presses the button wired to that public method of a script in the scene.
    static void Press(string method, string argument)
    {
        var (script, info) = Host.objects.SelectMany(o => o.GetComponents<MonoBehaviour>())
            .Select(s => (script: s, info: s.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)))
            .FirstOrDefault(button => button.info != null);
        if (info == null) throw new ArgumentException("no button calls " + method);
        var parameters = info.GetParameters();
        if (parameters.Length != (argument == null ? 0 : 1)) throw new ArgumentException(method + " takes " + parameters.Length + " argument(s)");
        info.Invoke(script, parameters.Select(p => Convert.ChangeType(argument, p.ParameterType)).ToArray());
    }

    // Runs frames until no scene load is pending, then prints what changed on screen.
    static void Settle()
    {
        while (Host.Frame(0)) { }
        foreach (var gameObject in Host.objects.Where(seen.ContainsKey))
        {
            var (active, text, rotation) = seen[gameObject];
            if (gameObject.activeSelf != active) Console.WriteLine((active ? "  hidden: " : "  shown: ") + gameObject.name);
            var textNow = gameObject.GetComponent<Text>()?.text;
            if (textNow != text) Console.WriteLine("  text " + gameObject.name + ": " + textNow);
            if (!gameObject.transform.rotation.Equals(rotation)) Console.WriteLine("  turned " + gameObject.name + " to face " + gameObject.transform.rotation * Vector3.forward);
        }
        Look();
    }

    static void Load(string scene)
    {
        Console.WriteLine("== scene " + scene + " ==");
        Scenes.Build(scene);
        Look();
    }

    static void Look() => seen = Host.objects.ToDictionary(o => o, o => (o.activeSelf, o.GetComponent<Text>()?.text, o.transform.rotation));
}
