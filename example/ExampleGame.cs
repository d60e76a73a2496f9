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
    /// One command; false for quit. Paths with spaces go in double quotes; a part NAME#N of a path is the
    /// N-th active child of that name, counted from 0 (clones share a name).
    ///   wait SECONDS              run the game for that long
    ///   send PATH METHOD          a tap on the button at PATH wired to the public METHOD (on it or its nearest
    ///                             parent that has one; not when the button is disabled): a toggle there
    ///                             changes first; a UIData parameter gets the button's UIData
    ///   type PATH TEXT            the on-screen keyboard's text into the UIInput at PATH
    ///   touch PATH down|up [X Y]  a finger down (at screen X Y) or up on the object at PATH
    ///   key NAME                  press and release a key (a KeyCode name)
    ///   show [PATH]               the active objects under PATH, or under every root, with what their
    ///                             enabled labels and sprites show and the clips their sources play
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
                    Send(args[1], args[2], _output);
                    EngineHost.Frame();
                    break;
                case "type":
                    foreach (UIInput input in Target(args[1], _output)?.GetComponents<UIInput>() ?? new UIInput[0])
                    {
                        input.value = args[2];
                    }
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
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException)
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
        string[] parts = _path.Split('/');
        int first = Array.FindIndex(parts, p => p.Contains('#'));
        GameObject target = GameObject.Find(first < 0 ? _path : string.Join("/", parts, 0, first));
        for (int i = first; first > 0 && i < parts.Length && target != null; i++)
        {
            string[] name = parts[i].Split('#');
            int skip = name.Length > 1 ? int.Parse(name[1], CultureInfo.InvariantCulture) : 0;
            Transform parent = target.transform;
            target = null;
            for (int c = 0; c < parent.childCount && target == null; c++)
            {
                GameObject child = parent.GetChild(c).gameObject;
                if (child.name == name[0] && child.activeSelf && skip-- == 0)
                {
                    target = child;
                }
            }
        }
        if (target == null)
        {
            _output.WriteLine("no active object " + _path);
        }
        return target;
    }

    static void Send(string _path, string _method, TextWriter _output)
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
        // NGUI's click reaches the object's toggle before the handler.
        if (target.GetComponents<UIToggle>().Length > 0)
        {
            target.SendMessage("OnClick");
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
                t.gameObject.SendMessage(_method, ps[0].ParameterType == typeof(UIData) ? target.GetComponent<UIData>() : target);
            }
            return;
        }
        _output.WriteLine("no handler " + _method + " at " + _path);
    }

    static MethodInfo Handler(GameObject _go, string _method)
    {
        foreach (MonoBehaviour mb in _go.GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name == _method && m.GetParameters().Length <= 1)
                {
                    return m;
                }
            }
        }
        return null;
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
        // GetComponents, not GetComponent: a placeholder would gain a widget from the question.
        UILabel[] labels = _t.GetComponents<UILabel>();
        UISprite[] sprites = _t.GetComponents<UISprite>();
        AudioSource[] sources = _t.GetComponents<AudioSource>();
        _output.WriteLine(new string(' ', _depth * 2) + _t.name
            + (labels.Length > 0 && labels[0].enabled ? ": \"" + labels[0].text + "\"" : "")
            + (sprites.Length > 0 && sprites[0].enabled ? " [" + sprites[0].spriteName + "]" : "")
            + (sources.Length > 0 && sources[0].isPlaying ? " playing " + sources[0].clip?.name : ""));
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
