// The host's commands: what a player's finger and keyboard would do, and a look at the scene.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Commands
{
    // Real time (the host's loop waits); otherwise `wait` runs its frames at once (tests).
    public static bool realTime;
    // Real time: the Time.time before which the host runs no further command.
    internal static float waitUntil;

    public static void Execute(string line)
    {
        line = line.Trim();
        int space = line.IndexOf(' ');
        string cmd = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        try
        {
            switch (cmd)
            {
                case "type": Type(rest); break;
                case "click": Click(rest); break;
                case "drag": Drag(rest); break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(rest, true));
                    Engine.RunFrame();
                    break;
                case "wait":
                    float seconds = float.Parse(rest, CultureInfo.InvariantCulture);
                    if (realTime) waitUntil = Time.time + seconds;
                    else for (int i = 0; i < (int)Math.Round(seconds * 30); i++) Engine.RunFrame();
                    break;
                case "show": Show(rest); break;
                case "quit": Application.Quit(); break;
                case "": break;
                default: Console.Out.WriteLine("unknown command " + cmd); break;
            }
        }
        catch (Exception e)
        {
            Console.Out.WriteLine(e);
        }
    }

    // "UI Root/LoginPanel/userName", "name[2]" for the third child of that name; null when absent.
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        Transform t = Roots().FirstOrDefault(r => r.name == parts[0]);
        for (int i = 1; i < parts.Length && t != null; i++) t = Child(t, parts[i]);
        return t == null ? null : t.gameObject;
    }

    static Transform[] Roots() =>
        Scene.roots.Where(go => go).Select(go => go.transform)
            .Concat(UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)).Distinct().ToArray();

    static Transform Child(Transform t, string part)
    {
        int n = 0, open = part.LastIndexOf('[');
        if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out n))
            part = part.Substring(0, open);
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).name == part && n-- == 0) return t.GetChild(i);
        return null;
    }

    // Splits "PATH REST" where PATH may hold spaces: the shortest leading words naming an object.
    static GameObject Split(string text, out string rest)
    {
        for (int i = text.IndexOf(' '); ; i = text.IndexOf(' ', i + 1))
        {
            string path = i < 0 ? text : text.Substring(0, i);
            GameObject go = Find(path);
            if (go != null || i < 0)
            {
                rest = i < 0 ? "" : text.Substring(i + 1);
                if (go == null) Missing(Guess(text));
                return go;
            }
        }
    }

    // For an unknown path: up to the first space after its first "/" (only "UI Root" holds a space).
    static string Guess(string text)
    {
        int i = text.IndexOf(' ', Math.Max(0, text.IndexOf('/')));
        return i < 0 ? text : text.Substring(0, i);
    }

    static void Missing(string path) => Console.Out.WriteLine("no object " + path);

    static void Type(string args)
    {
        GameObject go = Split(args, out string text);
        if (go == null) return;
        UIInput input = go.GetComponent<UIInput>();
        if (input == null) { Console.Out.WriteLine("no UIInput on " + go.name); return; }
        input.isSelected = true;
        Engine.RunFrame();
        input.value = text;
        Engine.RunFrame();
        input.isSelected = false;
        Engine.RunFrame();
    }

    static void Click(string args)
    {
        GameObject go = Find(args);
        string method = "OnClick";
        if (go == null)
        {
            int i = args.LastIndexOf(' ');
            if (i < 0) { Missing(args); return; }
            method = args.Substring(i + 1);
            go = Find(args.Substring(0, i));
            if (go == null) { Missing(args.Substring(0, i)); return; }
        }
        else if (!Reachable(go)) return;
        go.SendMessage(method);
        Engine.RunFrame();
    }

    // Press on PATH, move to TARGET, release there (what dragging a card does).
    static void Drag(string args)
    {
        GameObject from = null, to = null;
        for (int i = args.IndexOf(' '); i > 0 && to == null; i = args.IndexOf(' ', i + 1))
        {
            from = Find(args.Substring(0, i));
            to = from == null ? null : Find(args.Substring(i + 1));
        }
        if (to == null)
        {
            from = Split(args, out string target);
            if (from != null) Missing(target);
            return;
        }
        if (!Reachable(from)) return;
        Input.mousePosition = ScreenPoint(from);
        Input.SetMouseButton(0, true);
        from.SendMessage("OnPress", true);
        Engine.RunFrame();
        Input.mousePosition = ScreenPoint(to);
        Engine.RunFrame();
        Input.SetMouseButton(0, false);
        if (from) from.SendMessage("OnPress", false);
        Engine.RunFrame();
    }

    // Unity's input reaches only an object active in the scene whose collider, where it has one, is on.
    static bool Reachable(GameObject go)
    {
        Collider collider = go.GetComponent<Collider>();
        if (go.activeInHierarchy && (collider == null || collider.enabled)) return true;
        Console.Out.WriteLine(go.name + (go.activeInHierarchy ? ": its collider is off" : ": not active"));
        return false;
    }

    static Vector3 ScreenPoint(GameObject go)
    {
        Vector3 p = go.transform.position;
        return new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, 0);
    }

    // PATH and everything below it: names indented, inactive marked, label texts, input values, short sprite names.
    static void Show(string path)
    {
        GameObject go = Find(path);
        if (go == null) { Missing(path); return; }
        var sb = new StringBuilder();
        Show(go.transform, 0, sb);
        Console.Out.Write(sb.ToString());
    }

    static void Show(Transform t, int depth, StringBuilder sb)
    {
        sb.Append(' ', depth * 2).Append(t.name);
        if (!t.gameObject.activeSelf) sb.Append(" (inactive)");
        UILabel label = t.GetComponent<UILabel>();
        if (label != null && label.text.Length > 0) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        UIInput input = t.GetComponent<UIInput>();
        if (input != null) sb.Append(" value=\"").Append(input.value).Append('"');
        UISprite sprite = t.GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName) && sprite.spriteName.Length <= 16)
            sb.Append(" [").Append(sprite.spriteName).Append(']');
        sb.Append('\n');
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, sb);
    }
}
