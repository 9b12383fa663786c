// The start: it does Unity's part for the game's scripts. It loads the scene "city", then runs the
// commands read from standard input, one a line, until their end (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> { ["city"] = Scenes.City, ["menu"] = Scenes.Menu };

    public static void Main()
    {
        Host.LoadScene(Scenes.City);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + line + ": " + e.GetBaseException().Message);
            }
        }
    }

    /// <summary>Runs one command; a wrong command or name throws.</summary>
    public static void Execute(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "scene": Host.LoadScene(scenes[w[1]]); break;
            case "run": for (int i = (int)Math.Round(Number(w[1]) * 30); i > 0; i--) Host.Frame(1f / 30); break;
            case "key": Host.PressKey(Enum.Parse<KeyCode>(w[1])); break;
            case "press": CrossPlatformInputManager.SetButtonDown(w[1]); break;
            case "release": CrossPlatformInputManager.SetButtonUp(w[1]); break;
            case "click": Find(w[1]).SendMessage(w[2]); break;
            case "enter": Find(w[1]).SendMessage("OnTriggerEnter", Find(w[2]).GetComponent<Collider>()); break;
            case "stay": Find(w[1]).SendMessage("OnTriggerStay", Find(w[2]).GetComponent<Collider>()); break;
            case "speed": Find(w[1]).GetComponent<Rigidbody>().velocity = new Vector3(Number(w[2]), Number(w[3]), Number(w[4])); break;
            case "show": Show(Find(w[1])); break;
            default: throw new ArgumentException("unknown command " + w[0]);
        }
    }

    /// <summary>NAME, or NAME#N for the Nth object of that name, inactive ones too.</summary>
    public static GameObject Find(string name)
    {
        string[] parts = name.Split('#');
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        return Host.Objects.Where(g => g.name == parts[0]).ElementAtOrDefault(n - 1) ?? throw new ArgumentException("no object " + name);
    }

    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>Active state, position and each component's fields, private ones too, as an inspector's debug view.</summary>
    private static void Show(GameObject g)
    {
        Console.WriteLine(g.name + ": " + (g.activeSelf ? "active" : "inactive") + " at " + g.transform.position);
        foreach (Component c in g.GetComponents<Component>())
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // The stand-in's own bookkeeping is no part of the inspector's view.
                    if (!f.IsPublic && t.Assembly == typeof(Component).Assembly) continue;
                    Console.WriteLine("  " + c.GetType().Name + "." + f.Name + " = " + Format(f.GetValue(c)));
                }
            }
        }
    }

    private static string Format(object value) => value switch
    {
        null => "null",
        UnityEngine.Object o => o.name,
        string s => s,
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture)
    };
}
