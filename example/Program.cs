// The host program: registers the scenes, starts the game at scene 0 and runs its frame loop,
// taking a player's input from standard input, one command a line:
//   wait <seconds>          run the frame loop
//   swipe <direction>       up, down, left, right, upleft, upright, downleft, downright
//   tap <x> <y> | tap <obj> press and release at a screen point, or over a named object
//   key <KeyCode>           press a key for a frame
//   click <button>          the event system's click on a named button or toggle
//   state                   print the scene, Sydetro's node, tokens, level number and energy
// Lines starting with # are comments. The game's log lines are printed as they come.
// Started with the argument "ios", it runs the iOS build of the scenes (see Scenes.IOS).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    static readonly Vector2 SwipeStart = new Vector2(150, 150);

    public static void Main(string[] args)
    {
        Scenes.IOS = Array.IndexOf(args, "ios") >= 0;
        Scenes.Register();
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            Execute(line);
        Scenes.Server.Dispose();
    }

    /// <summary>Starts the game at scene 0, as the engine does on launch.</summary>
    public static void Start()
    {
        Host.Boot();
        Host.Step();
    }

    /// <summary>Runs one command line; what it prints goes to the console.</summary>
    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        Console.WriteLine("> " + line.Trim());
        try
        {
            Run(words[0], words.Length > 1 ? words[1].Trim() : "");
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("? " + e.Message);
        }
    }

    static void Run(string command, string arg)
    {
        switch (command)
        {
            case "wait":
                Host.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "swipe":
                Host.Swipe(SwipeStart, SwipeStart + Direction(arg) * 200f);
                break;
            case "tap":
                Host.Tap(ScreenPoint(arg));
                break;
            case "key":
                Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                Host.Step();
                Host.Step();
                break;
            case "click":
                if (!Host.Click(arg))
                    Console.WriteLine("? no active button named " + arg);
                Host.Step();
                break;
            case "state":
                Console.WriteLine(State());
                break;
            default:
                Console.WriteLine("? unknown command " + command);
                break;
        }
    }

    static Vector2 Direction(string name)
    {
        switch (name.ToLowerInvariant())
        {
            case "up": return new Vector2(0, 1);
            case "down": return new Vector2(0, -1);
            case "left": return new Vector2(-1, 0);
            case "right": return new Vector2(1, 0);
            case "upleft": return new Vector2(-0.7f, 0.7f);
            case "upright": return new Vector2(0.7f, 0.7f);
            case "downleft": return new Vector2(-0.7f, -0.7f);
            case "downright": return new Vector2(0.7f, -0.7f);
            default: throw new ArgumentException("unknown direction " + name);
        }
    }

    /// <summary>"x y" in pixels, or the name of an object whose position is turned into pixels.</summary>
    public static Vector2 ScreenPoint(string arg)
    {
        string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
            return new Vector2(x, float.Parse(xy[1], CultureInfo.InvariantCulture));
        GameObject target = GameObject.Find(arg);
        if (target == null || Camera.main == null)
            throw new ArgumentException("no object " + arg + " on the screen");
        return Camera.main.WorldToScreenPoint(target.transform.position);
    }

    public static string State()
    {
        string node = "-";
        if (SydetroMovement.Instance != null)
        {
            var found = new Collider[1];
            if (Physics.OverlapSphereNonAlloc(SydetroMovement.Instance.transform.position, 0.5f, found, LayerMask.GetMask("TapRaycast")) > 0)
                node = found[0].name;
        }
        return "scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name
            + ", Sydetro at " + node
            + ", tokens " + PlayerPrefs.GetInt("Tokens")
            + ", level " + PlayerPrefs.GetInt("LevelNumber")
            + ", energy " + PlayerPrefs.GetInt("EnergyBarVal");
    }
}
