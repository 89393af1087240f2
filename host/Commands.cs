using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's typed commands (set, call, key, wait, pause, resume, show), and the print of the screen.
/// After every command but key, frames run until no request is pending.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        int comment = line.IndexOf('#');
        if (comment >= 0)
            line = line.Substring(0, comment);
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;

        try
        {
            switch (words[0])
            {
                case "set":
                    Set(Find(words[1]), string.Join(" ", words.Skip(2)));
                    break;
                case "call":
                    Call(Find(words[1]), words[2], words.Skip(3).ToArray());
                    break;
                case "key":
                    Input.Press(Enum.Parse<KeyCode>(words[1]));
                    return;
                case "wait":
                    if (words.Length > 1)
                        EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "pause":
                case "resume":
                    EngineLoop.Pause(words[0] == "pause");
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    return;
            }
        }
        catch (Exception e) when (e is not TimeoutException)
        {
            Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
        }
        EngineLoop.RunUntilIdle();
    }

    /// <summary>
    /// PATH is object names joined by "/" from a root; a number picks a child by its place where no child has that name.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        GameObject go = EngineLoop.Roots.FirstOrDefault(root => root.name == names[0]);
        for (int i = 1; i < names.Length && go != null; i++)
        {
            Transform[] children = Enumerable.Range(0, go.transform.childCount).Select(go.transform.GetChild).ToArray();
            Transform child = children.FirstOrDefault(c => c.name == names[i]);
            if (child == null && int.TryParse(names[i], out int index) && index < children.Length)
                child = children[index];
            go = child == null ? null : child.gameObject;
        }
        if (go == null)
            throw new ArgumentException("no object at " + path);
        return go;
    }

    static void Set(GameObject go, string text)
    {
        if (go.GetComponent<InputField>() != null)
            go.GetComponent<InputField>().text = text;
        else if (go.GetComponent<Toggle>() != null)
            go.GetComponent<Toggle>().isOn = bool.Parse(text);
        else if (go.GetComponent<Dropdown>() != null)
            go.GetComponent<Dropdown>().value = int.Parse(text);
        else
            go.GetComponent<Text>().text = text;
    }

    /// <summary>
    /// A click: calls the public method of that name on the component that has it (the most derived declaration);
    /// numbers pass as int, and a last text parameter takes the rest of the line. Without such a method, the
    /// message goes to the object as Unity sends it (OnMouseDown).
    /// </summary>
    static void Call(GameObject go, string name, string[] args)
    {
        foreach (Component component in go.GetComponents<Component>())
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && (m.GetParameters().Length == args.Length || (m.GetParameters().Length > 0 && m.GetParameters().Length < args.Length && m.GetParameters().Last().ParameterType == typeof(string))));
                if (method == null)
                    continue;
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    string arg = i == parameters.Length - 1 ? string.Join(" ", args.Skip(i)) : args[i];
                    values[i] = parameters[i].ParameterType == typeof(string) ? arg : Convert.ChangeType(arg, parameters[i].ParameterType, CultureInfo.InvariantCulture);
                }
                method.Invoke(component, values);
                return;
            }
        }
        go.SendMessage(name);
    }

    /// <summary>
    /// What is on screen: the active window, with the map's fields and player names when it is the map, and every
    /// open sub-window, each with the texts of its Text and InputField children and the sprite names of its Images.
    /// </summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        foreach (UI_Window window in WindowManager.Instance.windows.Where(w => w.gameObject.activeSelf))
        {
            Print(screen, window.gameObject);
            if (window is WinMap)
            {
                foreach (Field field in Find("World").GetComponentsInChildren<Field>().Where(f => f.GetType() != (int)Field.FieldType.Empty))
                    screen.AppendLine("  field " + field.GetX() + "|" + field.GetY() + ": " + field.GetComponent<SpriteRenderer>().sprite.name + " level " + field.GetLevel());
                Print(screen, Find("Overlay"));
            }
        }
        foreach (UI_SubWindow window in SubWindowManager.Instance.subWindows.Append(Find("SubWinPUS").GetComponent<UI_SubWindow>()))
        {
            if (window != null && window.GetComponent<Animator>().GetBool("Visible"))
                Print(screen, window.gameObject);
        }
        return screen.ToString();
    }

    static void Print(StringBuilder screen, GameObject window)
    {
        screen.AppendLine("[" + window.name + "]");
        foreach (Transform item in window.GetComponentsInChildren<Transform>())
        {
            string path = item.name;
            for (Transform parent = item.parent; parent != null && parent != window.transform; parent = parent.parent)
                path = parent.name + "/" + path;
            if (item.GetComponent<InputField>() != null)
                screen.AppendLine("  " + path + ": [" + item.GetComponent<InputField>().text + "]");
            if (item.GetComponent<Text>() != null && item.GetComponent<Text>().text != string.Empty)
                screen.AppendLine("  " + path + ": " + item.GetComponent<Text>().text);
            if (item.GetComponent<Image>() != null && item.GetComponent<Image>().sprite != null)
                screen.AppendLine("  " + path + ": <" + item.GetComponent<Image>().sprite.name + ">");
        }
    }
}
