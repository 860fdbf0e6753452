// The start: plays Unity's part. It registers the scenes and prefabs, launches "Loading", runs the
// player loop and reads a user's actions, one command a line, from standard input.
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main reads lines until input ends or the player quits. Execute turns each line into input state
/// or a direct method call. Show renders the active hierarchy as indented text.
/// </summary>
public static class Host
{
    public static void Main()
    {
        // Scene texts such as the agreement panels are Chinese, so output is UTF-8 for Show to
        // print them.
        Console.OutputEncoding = Encoding.UTF8;
        Launch();
        string line;
        // HasQuit is tested before each read, so a command that quits ends the loop without
        // waiting for another line; a null line means input has ended.
        while (!Player.HasQuit && (line = Console.ReadLine()) != null)
            Execute(line);
    }

    /// <summary>Starts the app as Unity would, with the scene "Loading", and runs its first frames.</summary>
    public static void Launch()
    {
        Scenes.Register();
        Player.Launch("Loading");
        Player.Frame();
        Player.Frame();
    }

    /// <summary>
    /// Once found is set, ?? skips the later roots, so the search stops at the first hit; with
    /// duplicate names the earliest root's object wins, and null means no match.
    /// </summary>
    public static GameObject Find(string name)
    {
        GameObject found = null;
        foreach (GameObject root in Player.Roots)
            found = found ?? Find(root, name);
        return found;
    }

    /// <summary>
    /// Pre-order depth-first: the node is tested before its children, and inactive objects are
    /// searched too, so commands can reach hidden panels that Show leaves out.
    /// </summary>
    static GameObject Find(GameObject go, string name)
    {
        if (go.name == name) return go;
        foreach (Transform child in go.transform)
        {
            GameObject found = Find(child.gameObject, name);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>One command: call, type, drag, orient, wait or show; then a frame runs.</summary>
    public static void Execute(string line)
    {
        // At most four words: the fourth keeps the rest of the line, spaces included, so "call X
        // Say hi there" passes "hi there" as one argument; repeated spaces leave no empty words.
        string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        GameObject target = words.Length > 1 ? Find(words[1]) : null;
        switch (words[0])
        {
            case "call":
                if (target == null) Console.WriteLine("no object " + words[1]);
                else Call(target, words[2], words.Length > 3 ? words[3] : null);
                break;
            // Words after the object name are rejoined with single spaces; with none the field is
            // cleared.
            case "type":
                if (target == null) Console.WriteLine("no object " + words[1]);
                else target.GetComponent<InputField>().text = words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : "";
                break;
            case "drag":
                // A drag spans three frames, each flag set for exactly one: touch Began with
                // button 0 down, Moved with Mouse Y at the given value, Ended with button 0 up; -1
                // means no button.
                Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
                Input.mouseButtonDown = 0;
                Player.Frame();
                Input.mouseButtonDown = -1;
                Input.touches = new[] { new Touch { phase = TouchPhase.Moved } };
                Input.axes["Mouse Y"] = float.Parse(words[1], CultureInfo.InvariantCulture);
                Player.Frame();
                Input.axes["Mouse Y"] = 0;
                Input.touches = new[] { new Touch { phase = TouchPhase.Ended } };
                Input.mouseButtonUp = 0;
                Player.Frame();
                Input.mouseButtonUp = -1;
                Input.touches = new Touch[0];
                break;
            case "orient":
                // The word must name a ScreenOrientation member exactly; DisplayGeometry notices
                // the change in its next Update.
                Screen.orientation = Enum.Parse<ScreenOrientation>(words[1]);
                break;
            case "wait":
                Player.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
        Player.Frame();
    }

    /// <summary>A button press: the public method of that name on the object's scripts; prints what it returns.</summary>
    static void Call(GameObject target, string method, string arg)
    {
        // Scripts in component order, then their public methods, inherited ones included; the
        // first with the right name and one parameter if an argument was given, none otherwise, is
        // used.
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            foreach (MethodInfo m in script.GetType().GetMethods())
                if (m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1))
                {
                    // The argument text is converted to the parameter's type with invariant
                    // culture, so "0.5" becomes a float 0.5.
                    object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                    try
                    {
                        object result = m.Invoke(script, args);
                        if (m.ReturnType != typeof(void)) Console.WriteLine(result);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                    // Returns after the first match even if it threw, so no later script's
                    // same-named method is tried.
                    return;
                }
        Console.WriteLine("no method " + method + " on " + target.name);
    }

    /// <summary>The screen: each active object indented by depth with what it shows, then the GUI labels.</summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder("scene " + Player.SceneName + "\n");
        foreach (GameObject root in Player.Roots)
            Show(root, 0, screen);
        foreach (string label in Player.Labels)
            screen.Append("GUI ").Append(label).Append('\n');
        return screen.ToString();
    }

    /// <summary>
    /// Skips an object whose own active flag is off, with its whole subtree; depth adds two spaces,
    /// so a root's grandchild is indented four.
    /// </summary>
    static void Show(GameObject go, int depth, StringBuilder screen)
    {
        if (!go.activeSelf) return;
        screen.Append(' ', depth * 2).Append(go.name);
        Text text = go.GetComponent<Text>();
        if (text != null) screen.Append(" \"").Append(text.text).Append('"');
        InputField input = go.GetComponent<InputField>();
        if (input != null) screen.Append(" [").Append(input.text).Append(']');
        Image image = go.GetComponent<Image>();
        if (image != null) screen.Append(" fill ").Append(image.fillAmount.ToString("F2"));
        RectTransform rect = go.transform as RectTransform;
        // Size shows only when sizeDelta is nonzero, scale only when it differs from (1,1,1),
        // rotation only for cameras, as world Euler angles.
        if (rect != null && (rect.sizeDelta.x != 0 || rect.sizeDelta.y != 0)) screen.Append(" size ").Append(rect.sizeDelta);
        Vector3 scale = go.transform.localScale;
        if (scale.x != 1 || scale.y != 1 || scale.z != 1) screen.Append(" scale ").Append(scale);
        if (go.GetComponent<Camera>() != null) screen.Append(" rotation ").Append(go.transform.eulerAngles);
        MeshRenderer renderer = go.GetComponent<MeshRenderer>();
        if (renderer != null && renderer.material != null && renderer.material.mainTexture != null)
            screen.Append(" texture ").Append(renderer.material.mainTexture.name);
        BasicStar star = go.GetComponent<BasicStar>();
        if (star != null && star.SelectedInMain) screen.Append(" selected");
        screen.Append('\n');
        foreach (Transform child in go.transform)
            Show(child.gameObject, depth + 1, screen);
    }
}
