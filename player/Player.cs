// The host: registers the scenes, starts the game on a data folder and runs the typed commands of DESIGN.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text commands. Execute parses a line, finds live components and named
/// objects among Engine.Objects, and returns the text for the console to print.
/// </summary>
public class Player
{
    /// <summary>Registers every scene in build order and lays out "Splash" (build index 0).</summary>
    public void Start(string dataPath, int seed)
    {
        // Scenes must be registered before LoadScene can find "Splash" by name.
        Scenes.Register();
        Engine.Boot(dataPath, seed);
        Engine.LoadScene("Splash");
    }

    /// <summary>
    /// Read by the console loop, which stops reading commands once this turns true.
    /// </summary>
    public bool Quit { get { return Engine.QuitRequested; } }

    /// <summary>Runs one command line and returns what it prints.</summary>
    public string Execute(string line)
    {
        // Splits into at most three words, and the third keeps any spaces: "call A.M some arg"
        // gives "call", "A.M" and "some arg".
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        // Everything after the command word; wait, set, key and get read their argument from here.
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            // Seconds are parsed with the invariant culture, so "0.5" always means half a second.
            case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return "";
            case "call": return Call(words[1], words.Length > 2 ? words[2] : null);
            case "set":
                // A name may hold spaces ("Racquet 2"), and so may a value: the name is the longest run of leading words
                // that names a scene object.
                int cut = rest.Length;
                while (cut > 0 && Named(rest.Substring(0, cut)) == null) cut = rest.LastIndexOf(' ', cut - 1);
                // For "Racquet 2 true", the whole text names no object, so cut moves back to the
                // last space and "Racquet 2" is found, leaving "true" as the value. When no prefix
                // matches, LastIndexOf returns -1 and the loop ends.
                if (cut <= 0) return "no object " + rest;
                return SetValue(rest.Substring(0, cut), rest.Substring(cut).Trim());
            case "swipe": return Swipe(words.Length > 1 ? words[1] : "right", words.Length > 2 ? words[2] : "short");
            case "key":
                if (rest != "escape") return "unknown key " + rest;
                // Only Escape is supported; one frame is run so the game's Update can see the key
                // press.
                Input.PressKey(KeyCode.Escape);
                Engine.Frame();
                return "";
            case "show": return Show();
            case "get": return Get(rest);
            case "quit": Application.Quit(); return "";
            default: return "unknown command " + words[0];
        }
    }

    static Type GameType(string name)
    {
        // Searches the game's assembly, then UnityEngine, then UnityEngine.UI, so "Slider"
        // resolves to UnityEngine.UI.Slider unless the game declares its own type of that name.
        return typeof(GameConfig).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name)
            ?? typeof(GameObject).Assembly.GetType("UnityEngine.UI." + name);
    }

    /// <summary>The live component of that type: an active and enabled one first, else any.</summary>
    public static Component Live(Type type)
    {
        // Includes subclasses of the type, since the match uses IsInstanceOfType.
        var all = Engine.Objects.SelectMany(g => g.GetComponents<Component>()).Where(type.IsInstanceOfType).ToList();
        // Components that are not Behaviours, such as a Transform, count as enabled. Falling back
        // to an inactive component still lets commands reach a script on a hidden panel.
        return all.FirstOrDefault(c => c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) ?? all.FirstOrDefault();
    }

    /// <summary>The scene object of that name: an active one first, else any.</summary>
    public static GameObject Named(string name)
    {
        // Names need not be unique; the first active match wins.
        var all = Engine.Objects.Where(g => g.name == name).ToList();
        return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
    }

    string Call(string target, string arg)
    {
        // Splits at the last dot, so the type part may itself contain dots.
        int dot = target.LastIndexOf('.');
        Type type = GameType(target.Substring(0, dot));
        if (type == null) return "no type " + target.Substring(0, dot);
        string name = target.Substring(dot + 1);
        // A live instance is required even when the method turns out to be static.
        Component c = Live(type);
        if (c == null) return "no live " + type.Name;
        // Only public methods are considered, matched by name and by a parameter count of 0 or 1;
        // if several overloads match, the first one reflection returns is used.
        var methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
            .Where(m => m.Name == name && m.GetParameters().Length == (arg == null ? 0 : 1)).ToList();
        if (methods.Count == 0) return "no method " + target;
        MethodInfo method = methods[0];
        object[] args = arg == null ? new object[0] : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
        try
        {
            // Static methods are invoked with no target.
            object result = method.Invoke(method.IsStatic ? null : c, args);
            return method.ReturnType == typeof(void) ? "" : Format(result);
        }
        catch (TargetInvocationException ex)
        {
            // An exception thrown inside the method is logged and reported, and the console keeps
            // running.
            Debug.LogException(ex.InnerException);
            return "exception: " + ex.InnerException.Message;
        }
    }

    static object Convert(string arg, Type type)
    {
        if (type == typeof(string)) return arg;
        // Object and component arguments are given as scene object names and resolved through
        // Named.
        if (type == typeof(GameObject)) return Named(arg);
        if (typeof(Component).IsAssignableFrom(type)) return Named(arg).GetComponent(type);
        // Enum names match regardless of case, so "left" parses as Left.
        if (type.IsEnum) return Enum.Parse(type, arg, true);
        // Other types go through ChangeType with the invariant culture, so "1.5" converts to a
        // float.
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    string SetValue(string name, string value)
    {
        GameObject go = Named(name);
        if (go == null) return "no object " + name;
        // As a touch on it does nothing, a control that is not interactable refuses the value.
        Selectable control = go.GetComponent<Selectable>();
        if (control != null && !control.interactable) return name + " is not interactable";
        InputField input = go.GetComponent<InputField>();
        Toggle toggle = go.GetComponent<Toggle>();
        Slider slider = go.GetComponent<Slider>();
        Dropdown dropdown = go.GetComponent<Dropdown>();
        // Only the first component found, in this order, takes the value. The toggle accepts
        // "true" or "false", and the slider uses the invariant culture.
        if (input != null) input.text = value;
        else if (toggle != null) toggle.isOn = bool.Parse(value);
        else if (slider != null) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (dropdown != null) dropdown.value = int.Parse(value);
        else return name + " takes no value";
        return "";
    }

    /// <summary>Presses on the screen, drags sideways and releases three frames (0.1 s) later: the direction, and the
    /// length against the game's threshold of a fifth of the screen width (short 150 px, long 600 px), are read at release.</summary>
    string Swipe(string direction, string length)
    {
        float distance = length == "long" ? 600f : 150f;
        const int frames = 3;
        float sign = direction == "left" ? -1f : 1f;
        // The swipe starts at the horizontal centre of the screen, a third of the way up.
        var from = new Vector3(Screen.width / 2f, Screen.height / 3f, 0f);
        // Runs four frames: for a long right swipe the x offsets are 0, 200, 400 and 600. The
        // button is held while i < 3, so the last frame moves to 600 and releases there.
        for (int i = 0; i <= frames; i++)
        {
            Input.SetMouse(from + new Vector3(sign * distance * i / frames, 0f, 0f), i < frames);
            Engine.Frame();
        }
        return "";
    }

    static string Show()
    {
        // Output starts with the active scene's name, followed by one line per visible, non-empty
        // Text.
        var sb = new StringBuilder(SceneManager.GetActiveScene().name);
        foreach (var go in Engine.Objects.Where(g => g.transform.parent == null)) ShowTexts(go.transform, sb);
        return sb.ToString();
    }

    static void ShowTexts(Transform t, StringBuilder sb)
    {
        // activeSelf is checked at each level, so an inactive parent hides its whole subtree.
        if (!t.gameObject.activeSelf) return;
        Text text = t.GetComponent<Text>();
        // Each line reads like "Canvas/HUD/Score: 0".
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.Append('\n').Append(PathOf(t)).Append(": ").Append(text.text);
        foreach (Transform child in t) ShowTexts(child, sb);
    }

    static string PathOf(Transform t) { return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name; }

    static string Get(string path)
    {
        // The first part names a type and the rest are members read in turn, as in
        // "MGUIManager._pausePanel.activeSelf".
        string[] parts = path.Split('.');
        Type type = GameType(parts[0]);
        if (type == null) return "no type " + parts[0];
        object value = Live(type);
        if (value == null) return "no live " + parts[0];
        foreach (string member in parts.Skip(1))
        {
            Type t = value.GetType();
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            // Properties are tried first. Fields are searched only when no property matches, and
            // the search climbs base types to reach inherited private fields.
            PropertyInfo p = t.GetProperty(member, any);
            FieldInfo f = null;
            for (Type b = t; b != null && f == null && p == null; b = b.BaseType) f = b.GetField(member, any);
            if (p == null && f == null) return "no member " + member + " on " + t.Name;
            value = p != null ? p.GetValue(value) : f.GetValue(value);
            // A null anywhere along the path ends the walk with "null".
            if (value == null) return "null";
        }
        return Format(value);
    }

    static string Format(object value)
    {
        if (value == null) return "null";
        if (value is string s) return s;
        // Strings are handled above because a string is itself an IEnumerable. Nested collections
        // format recursively, so an int[] holding 1 and 2 prints as "[1, 2]".
        if (value is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
        // The invariant culture makes 0.5 print as "0.5" whatever the machine's locale.
        return System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
