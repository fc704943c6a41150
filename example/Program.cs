// Starts the game as Unity would: lays out the scene, then runs frames at 60 a second and reads
// one command a line from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
    public const float FrameTime = 1f / 60f;

    public static void Main(string[] args)
    {
        GameManager.VersionType version = args.Length > 0 ? Enum.Parse<GameManager.VersionType>(args[0], true) : GameManager.VersionType.Google;
        SystemLanguage language = args.Length > 1 ? Enum.Parse<SystemLanguage>(args[1], true) : SystemLanguage.English;
        Scene.Layout(version, language);
        Host.Frame(FrameTime);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Run(line))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Carries out one command and runs the frames it takes; false for quit.
    /// </summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "key":
                Host.PressKey(words[1]);
                Frames(2);
                break;
            case "tap":
                Host.Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                Frames(2);
                break;
            case "click":
                Click(words[1], words[2], words.Length > 3 ? words[3] : null);
                Frames(1);
                break;
            case "gui":
                Host.ClickGui(line.Trim().Substring(4));
                Frames(1);
                break;
            case "screen":
                Console.Write(Screen());
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    public static void Wait(float seconds)
    {
        Frames((int)Math.Round(seconds / FrameTime));
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Host.QuitRequested; i++)
        {
            Host.Frame(FrameTime);
        }
    }

    /// <summary>
    /// What a UI button's click does: the object becomes the selected one, and the method runs on
    /// that component of the scene. A hidden object or a button that is not interactable takes no
    /// click, and an error in the click is logged as in a frame.
    /// </summary>
    public static void Click(string path, string call, string argument = null)
    {
        GameObject target = Find(path);
        if (target == null)
        {
            Console.WriteLine("click: " + path + " is not an active object, nothing runs");
            return;
        }
        if (target.GetComponents<UnityEngine.UI.Button>().Any(b => !b.interactable))
        {
            Console.WriteLine("click: " + path + " is not interactable, nothing runs");
            return;
        }
        try
        {
            string[] parts = call.Split('.');
            Type type = typeof(GameManager).Assembly.GetType(parts[0]) ?? throw new TypeLoadException("no component " + parts[0]);
            Component component = (Component)UnityEngine.Object.FindObjectOfType(type);
            Host.Select(target);
            MethodInfo method = type.GetMethod(parts[1]) ?? throw new MissingMethodException(parts[0], parts[1]);
            object[] values = method.GetParameters().Select(p => argument == null ? p.DefaultValue : Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, values, null);
        }
        catch (Exception e)
        {
            Host.LogException(e);
        }
    }

    /// <summary>
    /// The active object whose path ends with the given one; instances match without "(Clone)".
    /// </summary>
    public static GameObject Find(string path)
    {
        return Host.Roots().SelectMany(Tree).FirstOrDefault(t => t.gameObject.activeInHierarchy && ("/" + PathOf(t)).EndsWith("/" + path))?.gameObject;
    }

    static System.Collections.Generic.IEnumerable<Transform> Tree(Transform t)
    {
        return new[] { t }.Concat(t.Cast<Transform>().SelectMany(Tree));
    }

    static string PathOf(Transform t)
    {
        string name = t.name.Replace("(Clone)", "");
        return t.parent == null ? name : PathOf(t.parent) + "/" + name;
    }

    /// <summary>
    /// The active panels, the active objects that show a text, and the last frame's IMGUI text.
    /// </summary>
    public static string Screen()
    {
        StringBuilder text = new StringBuilder();
        GameObject canvas = GameObject.Find("Canvas");
        text.AppendLine("panels: " + string.Join(", ", canvas.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => PathOf(t))));
        foreach (Transform t in Host.Roots().SelectMany(Tree).Where(t => t.gameObject.activeInHierarchy))
        {
            UnityEngine.UI.Text label = t.gameObject.GetComponents<UnityEngine.UI.Text>().FirstOrDefault();
            if (label != null && !string.IsNullOrEmpty(label.text))
            {
                text.AppendLine(PathOf(t) + ": " + label.text.Replace("\n", " "));
            }
        }
        if (Host.GuiText.Length > 0)
        {
            text.AppendLine("gui: " + Host.GuiText.Replace("\n", " | "));
        }
        return text.ToString();
    }
}
