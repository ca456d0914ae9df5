// The start: does the Unity player's part. Builds the scene (Scene.cs), then reads commands, one a
// line, from standard input or from the file named as the first argument, feeds the typed input to
// the frame loop and prints what the HUD shows. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each instance owns one world: its constructor rebuilds the scene, then Run handles one command
/// line at a time against it and writes every reply to the same writer.
/// </summary>
public class Session
{
    readonly TextWriter output;

    public Session(TextWriter output)
    {
        this.output = output;
        // Loading here means every lookup below sees a freshly built level 0 before the first
        // command arrives.
        Scene.Load();
    }

    public static void Main(string[] args)
    {
        Session session = new Session(Console.Out);
        // With a path argument the commands come from that file instead of the console; either way
        // the loop stops at end of input or at a line that trims to quit.
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null && line.Trim() != "quit") session.Run(line);
    }

    /// <summary>Runs one command line; a line it cannot read gets a one-line message.</summary>
    public void Run(string line)
    {
        // Quoted words keep their spaces, so names such as Score Text can be passed as one word.
        List<string> words = Split(line);
        if (words.Count == 0) return;
        try
        {
            string command = words[0];
            // A lone whole number runs that many frames, then prints one status line; "60 x" has
            // two words, so it falls through to the cannot-read message.
            if (int.TryParse(command, out int frames) && words.Count == 1)
            {
                Host.Frames(frames);
                output.WriteLine(Status());
            }
            else if (command == "hold" && words.Count == 2) Input.Hold(words[1]);
            else if (command == "release" && words.Count == 2) Input.Release(words[1]);
            else if (command == "axis" && words.Count == 3) Input.SetAxis(words[1], Number(words[2]));
            else if (command == "mouse" && words.Count == 3) Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
            else if (command == "send" && words.Count >= 3) Send(Find(words[1]), words[2], words.Skip(3).ToArray());
            else if (command == "set" && words.Count == 4) Set(Find(words[1]), words[2], words[3]);
            else if (command == "show" && words.Count == 2) Show(words[1]);
            else output.WriteLine("cannot read: " + line);
        }
        catch (Exception e)
        {
            // Bad names, missing members and unparsable words print as their bare message;
            // anything else, such as a NullReferenceException from a script, keeps its type name
            // in front.
            output.WriteLine(e is ArgumentException || e is FormatException ? e.Message : e.GetType().Name + ": " + e.Message);
        }
    }

    /// <summary>
    /// Words end at a space or tab; a word opening with a quote runs to the next quote, or to the
    /// end of the line if there is none, and loses both quotes, so send "Score Text" x gives send,
    /// Score Text and x.
    /// </summary>
    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        for (int i = 0; i < line.Length; i++)
        {
            if (char.IsWhiteSpace(line[i])) continue;
            int end = line[i] == '"' ? line.IndexOf('"', i + 1) : line.IndexOfAny(new[] { ' ', '\t' }, i);
            if (end < 0) end = line.Length;
            words.Add(line[i] == '"' ? line.Substring(i + 1, end - i - 1) : line.Substring(i, end - i));
            i = end;
        }
        return words;
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>A scene object by name, an active one first, else an inactive one.</summary>
    static GameObject Find(string name)
    {
        // The scan of every scene object is what reaches inactive ones; among duplicate names the
        // first match wins.
        GameObject found = GameObject.Find(name) ?? Host.Scene().FirstOrDefault(go => go.name == name);
        if (found == null) throw new ArgumentException("no object named " + name);
        return found;
    }

    /// <summary>
    /// Only string, bool, int, float and engine-object parameters can be filled; an engine object
    /// is the scene GameObject of that name, with Find's rules and errors.
    /// </summary>
    static object Convert(string word, Type type)
    {
        if (type == typeof(string)) return word;
        if (type == typeof(bool)) return bool.Parse(word);
        if (type == typeof(int)) return int.Parse(word, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return Number(word);
        if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return Find(word);
        throw new ArgumentException("cannot pass " + word + " as " + type.Name);
    }

    /// <summary>Calls the method on each component of the object that has it, as a UI event would.</summary>
    static void Send(GameObject go, string method, string[] args)
    {
        bool called = false;
        // Every component with a method of that name and parameter count runs it, in component
        // order, so one command can call several scripts.
        foreach (Component c in go.GetComponents<Component>())
        {
            // Non-public methods count too; a name with several overloads makes GetMethod throw an
            // AmbiguousMatchException, which Run prints with its type name.
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || m.GetParameters().Length != args.Length) continue;
            object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            // DoNotWrapExceptions lets an exception thrown inside the method reach Run as itself
            // rather than as a TargetInvocationException.
            m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, values, null);
            called = true;
        }
        if (!called) throw new ArgumentException(go.name + " has no " + method + " taking " + args.Length + " arguments");
    }

    /// <summary>
    /// Unlike Send, only the first component with the member is changed; a public field wins over a
    /// property of that name, and a read-only property moves the search on to the next component.
    /// </summary>
    static void Set(GameObject go, string member, string value)
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            FieldInfo f = c.GetType().GetField(member);
            PropertyInfo p = c.GetType().GetProperty(member);
            if (f != null) f.SetValue(c, Convert(value, f.FieldType));
            else if (p != null && p.CanWrite) p.SetValue(c, Convert(value, p.PropertyType));
            else continue;
            return;
        }
        throw new ArgumentException(go.name + " has no " + member);
    }

    /// <summary>The object of that name, else the static fields and properties of the engine or game
    /// type of that name.</summary>
    void Show(string name)
    {
        // Types are matched by simple name in the engine's assembly and then the game's; the first
        // match is used.
        Type type = new[] { typeof(Time).Assembly, typeof(Movement).Assembly }.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name);
        // A scene object of the same name takes precedence: show Shield prints the player's Shield
        // object, not the Shield type's statics.
        if (type == null || Host.Scene().Any(go => go.name == name))
        {
            Show(Find(name));
            return;
        }
        BindingFlags flags = BindingFlags.Static | BindingFlags.Public;
        // Indexed properties are left out because GetValue(null) cannot read them without an
        // index.
        IEnumerable<string> values = type.GetFields(flags).Select(f => f.Name + "=" + f.GetValue(null))
            .Concat(type.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + p.GetValue(null)));
        output.WriteLine(type.Name + ": " + string.Join(", ", values));
    }

    void Show(GameObject go)
    {
        output.WriteLine(go.name + " [" + go.tag + ", layer " + go.layer + (go.activeInHierarchy ? ", active" : ", inactive") + "]");
        output.WriteLine("  Transform: position " + go.transform.position + ", rotation " + go.transform.rotation + ", scale " + go.transform.localScale);
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            // names records every member already met, so a member that a derived type redeclares
            // prints once, with the most derived value.
            List<string> values = new List<string>(), names = new List<string>();
            // The walk stops below Component, Behaviour and MonoBehaviour, leaving out what those
            // bases and everything above them declare; DeclaredOnly keeps each level to its own
            // members.
            for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
                foreach (MemberInfo m in t.GetMembers(flags).Where(m => !names.Contains(m.Name)))
                {
                    if (m is FieldInfo f) values.Add(f.Name + "=" + f.GetValue(c));
                    else if (m is PropertyInfo p && p.GetIndexParameters().Length == 0) values.Add(p.Name + "=" + p.GetValue(c));
                    names.Add(m.Name);
                }
            }
            // enabled is declared on Behaviour, which the walk skips, so it is added back at the
            // front.
            if (c is Behaviour b) values.Insert(0, "enabled=" + b.enabled);
            output.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", values));
        }
    }

    /// <summary>Open menu, gameplay, player alive, HP, energy, position, HUD texts and the enemy count.</summary>
    public static string Status()
    {
        GameObject menus = GameObject.Find("Menus_Canvas");
        string menu = "none";
        // GetComponentsInChildren also returns the canvas's own Transform; the parent test keeps
        // direct children only, and the last one returned becomes the reported menu. A missing or
        // disabled canvas reports none.
        if (menus != null && menus.GetComponent<Canvas>().enabled)
            foreach (Transform t in menus.GetComponentsInChildren<Transform>())
                if (t.parent == menus.transform) menu = t.name;
        // If either object is missing, the resulting NullReferenceException reaches the caller;
        // under Run it prints as one line.
        Camera_Stuff stuff = GameObject.Find("MainCamera").GetComponent<Camera_Stuff>();
        Movement player = GameObject.Find("PlayerParent").GetComponent<Movement>();
        // F2 with the invariant culture gives two decimals and a point, so an HP of 3.14159 prints
        // as HP=3.14.
        return string.Format(CultureInfo.InvariantCulture,
            "menu={0} gameplay={1} alive={2} HP={3:F2} energy={4:F2} pos={5} Score={6} Highscore={7} Timer={8} Teki={9}",
            menu, stuff.gameplayON ? "on" : "off", player.playerAlive ? "yes" : "no", player.player_HP, player.pl_S_Energy_,
            player.transform.position, Text("Score Text"), Text("Highscore Text"), Text("Timer Text"), stuff.CurrentTeki_Count);
    }

    /// <summary>
    /// HUD texts are found by object name, so these names must match the ones Scene gives them.
    /// </summary>
    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
}
