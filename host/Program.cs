// The start program: does the engine's part. Registers the scenes, loads Preloader, runs the frame
// loop and reads commands from standard input, one a line, until `quit` or the end of input.
// Settings: --prefs DIR (PLAYERPREFS_DIR), --chat-server HOST (CHAT_SERVER), JOYSTICK (a gamepad's name); --serve-chat [PORT]
// runs only the chat server stand-in.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const float Frame = 0.02f;

    public static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--prefs") Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", args[i + 1]);
            if (args[i] == "--chat-server") Environment.SetEnvironmentVariable("CHAT_SERVER", args[i + 1]);
        }
        if (args.Contains("--serve-chat"))
        {
            int at = Array.IndexOf(args, "--serve-chat");
            int port = at + 1 < args.Length ? int.Parse(args[at + 1]) : 8001;
            using var relay = new ChatServer.ChatRelay(port);
            Console.WriteLine("Chat server on 127.0.0.1:" + relay.Port + "; end of input stops it");
            while (Console.ReadLine() != null) { }
            return 0;
        }

        string joystick = Environment.GetEnvironmentVariable("JOYSTICK");
        if (!string.IsNullOrEmpty(joystick)) Input.joystickNames = new[] { joystick };
        Scenes.Register();
        Engine.LoadNow("Preloader");
        string line;
        while ((line = Console.ReadLine()) != null && !Application.quitRequested)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                if (words[0] == "quit") break;
                Run(words);
            }
            catch (Exception ex) { Console.WriteLine("error: " + (ex.InnerException ?? ex).Message); }
        }
        if (!Application.quitRequested) Application.Quit();
        return 0;
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "frames": Frames(int.Parse(w[1]), Frame); break;
            case "wait": float step = Number(w[1]) > 60 ? 1f : Frame; Frames((int)Math.Round(Number(w[1]) / step), step); break;
            case "axis": Axis(w[1], Number(w[2])); break;
            case "key": Input.SetKey(Enum.Parse<KeyCode>(w[1], true), w[2] == "down"); break;
            case "type": Find(w[1]).GetComponentInChildren<InputField>().text = w.Length > 2 ? w[2] : ""; break;
            case "send": Send(w); break;
            case "show":
                foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
                    Console.WriteLine(t.gameObject.name + ": " + t.text);
                break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    /// <summary>
    /// Runs n frames, each letting a little real time pass (more in the first ones, for what comes over
    /// the network): 5 ms a game second at least, so the game's two real clocks, one of which counts
    /// in steps of a few milliseconds, agree with each other.
    /// </summary>
    static void Frames(int n, float dt)
    {
        for (int i = 0; i < n; i++)
        {
            System.Threading.Thread.Sleep(Math.Max(i < 100 ? 2 : 1, (int)(dt * 5)));
            Engine.Step(dt);
        }
    }

    /// <summary>A mouse axis moves the pointer from the screen's centre; other axes are plain.</summary>
    static void Axis(string name, float value)
    {
        var p = Input.mousePosition;
        if (name == "MouseX") Input.mousePosition = new Vector3(Screen.width / 2f * (1 + value), p.y);
        else if (name == "MouseY") Input.mousePosition = new Vector3(p.x, Screen.height / 2f * (1 + value));
        else Input.SetAxis(name, value);
    }

    static GameObject Find(string name) =>
        UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name) ?? throw new Exception("no object " + name);

    /// <summary>
    /// What a button does: calls one public instance method by name (`Component.method` names the
    /// component), with its arguments (the last takes the rest of the line). A GameObject or component argument is found by its object's name.
    /// </summary>
    static void Send(string[] w)
    {
        var go = Find(w[1]);
        var parts = w[2].Split(' ', 2);
        var name = parts[0].Split('.');
        string component = name.Length > 1 ? name[0] : null, method = name[^1];
        foreach (var c in go.GetComponents<MonoBehaviour>().Where(c => component == null || c.GetType().Name == component))
            foreach (var m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == method && !m.IsSpecialName))
            {
                var ps = m.GetParameters();
                var args = parts.Length > 1 ? parts[1].Split(' ', Math.Max(ps.Length, 1)) : new string[0];
                if (args.Length > ps.Length || !ps.Skip(args.Length).All(Omittable)) continue;
                m.Invoke(c, ps.Select((p, i) => i < args.Length ? Arg(args[i], p.ParameterType) : Omitted(p)).ToArray());
                return;
            }
        throw new Exception("no method " + parts[0] + " on " + w[1]);
    }

    /// <summary>An omitted optional parameter keeps its default; an omitted event's data is made, as the event system does.</summary>
    static bool Omittable(ParameterInfo p) => p.IsOptional || typeof(UnityEngine.EventSystems.BaseEventData).IsAssignableFrom(p.ParameterType);
    static object Omitted(ParameterInfo p) => p.IsOptional ? p.DefaultValue : Activator.CreateInstance(p.ParameterType);

    static object Arg(string s, Type type) =>
        type == typeof(GameObject) ? Find(s)
        : typeof(Component).IsAssignableFrom(type) ? UnityEngine.Object.FindObjectsOfType(type).Cast<Component>().FirstOrDefault(c => c.name == s) ?? throw new Exception("no " + type.Name + " " + s)
        : type.IsEnum ? Enum.Parse(type, s, true) : Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
}
