using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: what the engine does on a phone before and around the game's scripts. It registers
/// the three scenes and the prefabs that the code loads by Resources path, boots into the lobby and
/// runs commands (see Execute).
/// </summary>
public static partial class ExampleGame
{
    /// <summary>
    /// Frames Boot runs at most before it gives up on the lobby.
    /// </summary>
    const int BOOT_FRAME_LIMIT = 600;

    public static void Register()
    {
        EngineHost.RegisterScene("Common", BuildCommon);
        EngineHost.RegisterScene("Lobby", BuildLobby);
        EngineHost.RegisterScene("Stage", BuildStage);
        RegisterPrefabs();
    }

    /// <summary>
    /// Fresh engine, Common loaded, frames until the lobby's main menu is up.
    /// </summary>
    public static void Boot()
    {
        EngineHost.Reset();
        Register();
        SceneManager.LoadScene("Common", LoadSceneMode.Single);
        for (int i = 0; i < BOOT_FRAME_LIMIT; i++)
        {
            EngineHost.Frame();
            if (LobbyUIRoot.Instance != null && LobbyUIRoot.Instance.kMainMenu.gameObject.activeInHierarchy)
            {
                return;
            }
        }
        throw new InvalidOperationException("The lobby did not come up within " + BOOT_FRAME_LIMIT + " frames.");
    }

    /// <summary>
    /// Runs commands, one a line, until quit, the end of the input or Application.Quit; then quits the
    /// engine, which saves.
    /// </summary>
    public static void RunCommands(TextReader _input, TextWriter _output)
    {
        string line;
        while (!EngineHost.QuitRequested && (line = _input.ReadLine()) != null)
        {
            if (!Execute(line, _output))
            {
                break;
            }
        }
        EngineHost.Quit();
    }

    /// <summary>
    /// One command; false for quit. Paths with spaces go in double quotes.
    ///   wait SECONDS              run the game for that long
    ///   send PATH METHOD [ARG]    a tap on the button at PATH wired to METHOD (on it or its nearest parent
    ///                             that has one; not when the button is disabled); a UIData parameter gets
    ///                             the button's UIData, with kNumber = ARG if given
    ///   touch PATH down|up [X Y]  a finger down (at screen X Y) or up on the object at PATH
    ///   key NAME                  press and release a key (a KeyCode name)
    ///   show [PATH]               the active objects under PATH, or under every root, with label texts
    ///   quit
    /// </summary>
    public static bool Execute(string _line, TextWriter _output)
    {
        List<string> args = Split(_line);
        if (args.Count == 0)
        {
            return true;
        }
        try
        {
            switch (args[0])
            {
                case "wait":
                    EngineHost.Run(float.Parse(args[1], CultureInfo.InvariantCulture));
                    break;
                case "send":
                    Send(args[1], args[2], args.Count > 3 ? args[3] : null, _output);
                    EngineHost.Frame();
                    break;
                case "touch":
                    Touch(args, _output);
                    EngineHost.Frame();
                    break;
                case "key":
                    EngineHost.PressKey(Enum.Parse<KeyCode>(args[1]));
                    EngineHost.Frames(2);
                    break;
                case "show":
                    Show(args.Count > 1 ? args[1] : null, _output);
                    break;
                case "quit":
                    EngineHost.Quit();
                    return false;
                default:
                    _output.WriteLine("unknown command: " + args[0]);
                    break;
            }
        }
        // A missing argument (ArgumentOutOfRangeException) or one that does not parse.
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException || e is InvalidCastException)
        {
            _output.WriteLine("bad command: " + _line + " (" + e.Message + ")");
        }
        return true;
    }

    static List<string> Split(string _line)
    {
        List<string> args = new List<string>();
        StringBuilder word = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in _line)
        {
            if (c == '"')
            {
                quoted = !quoted;
                any = true;
            }
            else if (char.IsWhiteSpace(c) && !quoted)
            {
                if (any)
                {
                    args.Add(word.ToString());
                }
                word.Clear();
                any = false;
            }
            else
            {
                word.Append(c);
                any = true;
            }
        }
        if (any)
        {
            args.Add(word.ToString());
        }
        return args;
    }

    static GameObject Target(string _path, TextWriter _output)
    {
        GameObject target = GameObject.Find(_path);
        if (target == null)
        {
            _output.WriteLine("no active object " + _path);
        }
        return target;
    }

    static void Send(string _path, string _method, string _arg, TextWriter _output)
    {
        GameObject target = Target(_path, _output);
        if (target == null)
        {
            return;
        }
        // A disabled button takes no tap (GetComponents: a placeholder would gain a button from the question).
        UIButton[] buttons = target.GetComponents<UIButton>();
        if (buttons.Length > 0 && !buttons[0].isEnabled)
        {
            _output.WriteLine("disabled button " + _path);
            return;
        }
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            MethodInfo handler = Handler(t.gameObject, _method);
            if (handler == null)
            {
                continue;
            }
            ParameterInfo[] ps = handler.GetParameters();
            if (ps.Length == 0)
            {
                t.gameObject.SendMessage(_method);
            }
            else
            {
                t.gameObject.SendMessage(_method, Argument(ps[0].ParameterType, target, _arg));
            }
            return;
        }
        _output.WriteLine("no handler " + _method + " at " + _path);
    }

    static MethodInfo Handler(GameObject _go, string _method)
    {
        foreach (MonoBehaviour mb in _go.GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name == _method && m.GetParameters().Length <= 1)
                {
                    return m;
                }
            }
        }
        return null;
    }

    static object Argument(Type _type, GameObject _target, string _arg)
    {
        if (_type == typeof(UIData))
        {
            UIData data = _target.GetComponent<UIData>();
            if (data == null)
            {
                data = _target.AddComponent<UIData>();
            }
            if (_arg != null)
            {
                data.kNumber = int.Parse(_arg, CultureInfo.InvariantCulture);
            }
            return data;
        }
        if (_type == typeof(GameObject))
        {
            return _target;
        }
        if (_type == typeof(string))
        {
            return _arg;
        }
        return Convert.ChangeType(_arg, _type, CultureInfo.InvariantCulture);
    }

    static void Touch(List<string> _args, TextWriter _output)
    {
        GameObject target = Target(_args[1], _output);
        if (target == null)
        {
            return;
        }
        if (_args[2] == "up")
        {
            EasyTouch.Release(target);
            return;
        }
        Vector2 position = Vector2.zero;
        if (_args.Count > 4)
        {
            position = new Vector2(float.Parse(_args[3], CultureInfo.InvariantCulture), float.Parse(_args[4], CultureInfo.InvariantCulture));
        }
        EasyTouch.Press(target, position);
    }

    static void Show(string _path, TextWriter _output)
    {
        if (_path == null)
        {
            foreach (GameObject root in EngineHost.RootObjects())
            {
                Show(root.transform, 0, _output);
            }
            return;
        }
        GameObject target = Target(_path, _output);
        if (target != null)
        {
            Show(target.transform, 0, _output);
        }
    }

    static void Show(Transform _t, int _depth, TextWriter _output)
    {
        if (!_t.gameObject.activeSelf)
        {
            return;
        }
        // GetComponents, not GetComponent: a placeholder would gain a label from the question.
        UILabel[] labels = _t.GetComponents<UILabel>();
        _output.WriteLine(new string(' ', _depth * 2) + _t.name + (labels.Length > 0 ? ": \"" + labels[0].text + "\"" : ""));
        for (int i = 0; i < _t.childCount; i++)
        {
            Show(_t.GetChild(i), _depth + 1, _output);
        }
    }

    //=========================================================
    // Building helpers
    //=========================================================

    /// <summary>
    /// A scene root or a prefab root: an object the scene or prefab holds as it is.
    /// </summary>
    static T Root<T>(string _name) where T : Component
    {
        return new GameObject(_name).AddComponent<T>();
    }

    /// <summary>
    /// A model part: a plain child at a local position.
    /// </summary>
    static GameObject Part(GameObject _parent, string _name, Vector3 _localPos)
    {
        GameObject go = new GameObject(_name);
        go.transform.SetParent(_parent.transform, false);
        go.transform.localPosition = _localPos;
        return go;
    }

    static T Part<T>(GameObject _parent, string _name, Vector3 _localPos) where T : Component
    {
        return Part(_parent, _name, _localPos).AddComponent<T>();
    }

    /// <summary>
    /// A UI object at a path under _parent, made as the engine stand-in makes a missing one: a
    /// placeholder that gains the widgets asked of it. The scene's scripts are added to it.
    /// </summary>
    static GameObject Node(GameObject _parent, string _path)
    {
        return _parent.transform.Find(_path).gameObject;
    }

    static T Node<T>(GameObject _parent, string _path) where T : Component
    {
        return Node(_parent, _path).AddComponent<T>();
    }

    /// <summary>
    /// A UI panel (a UIBase), kept inactive in the scene as the roots expect: StageUIRoot and
    /// LobbyUIRoot switch every panel on once, which wakes it, and off again.
    /// </summary>
    static T Panel<T>(GameObject _ui, string _path) where T : UIBase
    {
        T panel = Node<T>(_ui, _path);
        panel.gameObject.SetActive(false);
        return panel;
    }

    /// <summary>
    /// One arrow child per tutorial step under a chapter object: the chapter's step count.
    /// </summary>
    static void Arrows(GameObject _tutorial, string _chapter, int _count)
    {
        for (int i = 0; i < _count; i++)
        {
            Node(_tutorial, _chapter + "/Arrow" + i);
        }
    }
}
