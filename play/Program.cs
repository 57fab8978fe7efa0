using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The play program does the engine's part: it loads the scenes, runs frames and takes typed commands, one a line,
/// in place of keyboard and buttons. Scene loads, Debug.Log lines and sounds played are printed as they happen.
/// </summary>
public static class Play
{
    const string Help = "commands: hold KEY... | release | run N | click OBJECT METHOD [ARG] | show [OBJECT] | quit";

    /// <summary>
    /// Scenes must be registered before the first load. Three frames run before the prompt, so the
    /// first scene's start-up output comes first.
    /// </summary>
    public static void Main() {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Run(3);
        Console.WriteLine(Help);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try {
                switch (words.FirstOrDefault()) {
                    case null: break;
                    // Key names match case-insensitively. An unknown name throws after the keys
                    // before it have already been added.
                    case "hold": foreach (string key in words.Skip(1)) Input.held.Add(Enum.Parse<KeyCode>(key, true)); break;
                    case "release": Input.held.Clear(); break;
                    case "run": Run(int.Parse(words[1])); break;
                    case "click": Click(words); break;
                    case "show": Show(string.Join(' ', words.Skip(1))); break;
                    case "quit": return;
                    default: Console.WriteLine(Help); break;
                }
            } catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) {
                Console.WriteLine(Help);
            }
        }
    }

    static void Run(int frames) {
        for (int i = 0; i < frames && !Application.quitRequested; i++) Engine.Frame();
    }

    // What a button's onClick does: SendMessage to the active object of that name, which may hold spaces.
    static void Click(string[] words) {
        // The method is tried as the last word, then as the word before it with the last word as
        // argument. The name always keeps at least one word. "click Menu Controller Play 2" first
        // looks for "Menu Controller Play", then calls Play("2") on "Menu Controller".
        for (int method = words.Length - 1; method >= Math.Max(2, words.Length - 2); method--) {
            GameObject o = GameObject.Find(string.Join(' ', words[1..method]));
            if (o != null) {
                o.SendMessage(words[method], method + 1 < words.Length ? words[method + 1] : null);
                return;
            }
        }
        Console.WriteLine("no active object of that name");
    }

    static void Show(string name) {
        if (name == "") {
            Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ": "
                + string.Join(", ", Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.name)));
            return;
        }
        // Find sees active objects only; the fallback lets an inactive one be shown too.
        GameObject shown = GameObject.Find(name) ?? Engine.objects.FirstOrDefault(o => o.name == name);
        if (shown == null) {
            Console.WriteLine("no object of that name");
            return;
        }
        Console.WriteLine($"{shown.name} active={shown.activeSelf} position={shown.transform.position} scale={shown.transform.lossyScale}");
        foreach (Component c in shown.GetComponents<Component>()) {
            // Members declared on Object, Component or MonoBehaviour are left out, and so are
            // indexers.
            var members = c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.DeclaringType.IsSubclassOf(typeof(Component)) && m.DeclaringType != typeof(MonoBehaviour))
                .Select(m => m is FieldInfo f ? m.Name + "=" + Format(() => f.GetValue(c))
                    : m is PropertyInfo p && p.GetIndexParameters().Length == 0 ? m.Name + "=" + Format(() => p.GetValue(c)) : null)
                .Where(s => s != null);
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(" ", members));
        }
    }

    /// <summary>
    /// Reflection wraps the exception of a throwing getter; such a member prints as "?".
    /// </summary>
    static string Format(Func<object> read) {
        try {
            return Format(read());
        } catch (TargetInvocationException) {
            return "?";
        }
    }

    /// <summary>
    /// String must come before IEnumerable, or text would print as a list of characters. A
    /// destroyed Unity object prints as null.
    /// </summary>
    static string Format(object value) => value switch {
        null => "null",
        string s => s,
        UnityEngine.Object o => o == null ? "null" : o.name,
        IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]",
        _ when value.GetType().IsClass && value.GetType().IsSerializable => JsonUtility.ToJson(value),
        _ => value.ToString()
    };
}
