// The start: does Unity's part for the game. It points the game at its settings and the local stand-in servers,
// loads the first scene, runs frames at a fixed frame time and carries out typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameHost
{
    public const float FrameTime = 0.05f;

    /// <summary>Folder of the saved data; a second start on it continues the same game.</summary>
    public string DataFolder = System.IO.Path.Combine(Environment.CurrentDirectory, "data");
    public SystemLanguage Language = SystemLanguage.English;
    /// <summary>URLs of the game, time and chat servers; the local stand-ins are started for those left empty.</summary>
    public string GameServerUrl, TimeServerUrl, ChatServerUrl;
    /// <summary>The local game server's coupon file ("CODE GEMS" per line); null: the shipped stubs/Servers/coupons.txt.</summary>
    public string CouponFile;
    public bool Quit;

    LocalServers servers;

    public GameHost()
    {
        string lang = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
        if (!string.IsNullOrEmpty(lang))
            Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), lang, true);
        DataFolder = Environment.GetEnvironmentVariable("GAME_DATA") ?? DataFolder;
        GameServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        TimeServerUrl = Environment.GetEnvironmentVariable("GAME_TIME_URL");
        ChatServerUrl = Environment.GetEnvironmentVariable("GAME_CHAT_URL");
    }

    /// <summary>Starts the game from its first scene and runs it until the Main scene has started.</summary>
    public void Start()
    {
        Directory.CreateDirectory(DataFolder);
        Engine.Reset();
        Engine.DataPath = DataFolder;
        Engine.Language = Language;
        if (GameServerUrl == null || TimeServerUrl == null || ChatServerUrl == null)
            servers = LocalServers.Start(dataFolder: DataFolder, couponFile: CouponFile);
        AppData.SERVER_URL = GameServerUrl ?? servers.GameUrl;
        SceneBuilder.TimeServerUrl = TimeServerUrl ?? servers.TimeUrl;
        SimChat.ServerUrl = ChatServerUrl ?? servers.ChatUrl;
        NewProcess();
        Engine.SceneBuilder = SceneBuilder.Build;
        Engine.LoadScene("Loading");

        for (int frame = 0; MainPanel.Instance == null; frame++)
        {
            if (frame > 2000)
                throw new InvalidOperationException("the Main scene was not reached");
            Frame();
        }
        // The phone's first resume: Unity sends OnApplicationPause(false) when the app comes up. Its time sync is let in
        // (the time server answers in real time) before the first command, so a start always begins the same way.
        Engine.Pause(false);
        for (int i = 0; i < 100 && !TimeManager.Instance.IsSynced; i++)
        {
            System.Threading.Thread.Sleep(20);
            Frame();
        }
        Wait(1.1f);
    }

    /// <summary>
    /// A start is a new process on a phone: the game's statics that held the last run's objects and values start empty.
    /// </summary>
    static void NewProcess()
    {
        foreach (Type t in typeof(UserData).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type[] args = f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments() : new Type[0];
                if (f.IsLiteral || !args.Any(a => typeof(Component).IsAssignableFrom(a)))
                    continue;
                object value = f.GetValue(null);
                if (value is System.Collections.IDictionary dictionary)
                    dictionary.Clear();
                else if (value is System.Collections.IList list)
                    list.Clear();
            }
        UserDataManager.ClearCache();
        UserDataManager.ClearCallback();
        UserData.Clear();
        UserController.Clear();
    }

    public void Stop()
    {
        Engine.Reset();
        if (servers != null)
            servers.Stop();
        servers = null;
    }

    LoadingPanel titleAnimated;

    /// <summary>Runs one frame. The loading title's animation event calls LoadingPanel.Init a second time once the bar is full.</summary>
    void Frame()
    {
        Engine.Tick(FrameTime);
        LoadingPanel loading = LoadingPanel.Instance;
        if (loading != null && loading != titleAnimated && loading.barLoading.value >= 1f)
        {
            titleAnimated = loading;
            loading.Init();
        }
    }

    public void Wait(float seconds)
    {
        for (float t = 0; t < seconds - 0.0001f; t += FrameTime)
            Frame();
    }

    /// <summary>Carries out one typed command and returns what it prints, with the exceptions the game threw meanwhile.</summary>
    public string Execute(string line)
    {
        int seen = Engine.Exceptions.Count;
        string output = Command(line);
        foreach (Exception e in Engine.Exceptions.Skip(seen).ToList())
            output += "exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace + "\n";
        return output;
    }

    string Command(string line)
    {
        string[] words = Split(line);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return "";
        switch (words[0])
        {
            case "press":
                if (words.Length < 3)
                    return "usage: press <object path or Type[#n]> <Method> [args]";
                return Press(words[1], words[2], words.Skip(3).ToArray());
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                return "";
            case "screen":
                return Screen();
            case "pause":
                Engine.Pause(true);
                Frame();
                return "";
            case "resume":
                Engine.Pause(false);
                Wait(1f);
                return "";
            case "back":
                Engine.PressKey(KeyCode.Escape);
                Frame();
                return "";
            case "quit":
                Quit = true;
                return "";
        }
        return "unknown command: " + words[0] + " (press, wait, screen, pause, resume, back, quit)";
    }

    static string[] Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = null;
        bool quoted = false;
        foreach (char ch in line.Trim())
        {
            if (ch == '"')
            {
                quoted = !quoted;
                word = word ?? new StringBuilder();
            }
            else if (char.IsWhiteSpace(ch) && !quoted)
            {
                if (word != null)
                    words.Add(word.ToString());
                word = null;
            }
            else
                (word = word ?? new StringBuilder()).Append(ch);
        }
        if (word != null)
            words.Add(word.ToString());
        return words.ToArray();
    }

    /// <summary>Finds the active component a tap reaches: by object path, or by type name with an optional #n.</summary>
    public static MonoBehaviour Target(string target, string method)
    {
        if (target.Contains("/"))
        {
            GameObject go = GameObject.Find(target);
            if (go == null)
                return null;
            return go.GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().GetMethods().Any(x => x.Name == method));
        }
        int n = 0;
        int hash = target.IndexOf('#');
        if (hash >= 0)
        {
            n = int.Parse(target.Substring(hash + 1));
            target = target.Substring(0, hash);
        }
        // A button may be wired to a handler on an inactive object too (e.g. a popup's Show): those come after the active ones.
        GameObject[] roots = Engine.RootObjects.ToArray();
        return roots.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>())
            .Concat(roots.Where(r => r.name != "Prefabs").SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true))).Distinct()
            .Where(c => (c.GetType().Name == target || c.gameObject.name == target) && c.GetType().GetMethods().Any(x => x.Name == method)).Skip(n).FirstOrDefault();
    }

    string Press(string target, string method, string[] args)
    {
        MonoBehaviour c = Target(target, method);
        if (c == null)
            return "no active " + target;
        MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
        if (m == null)
            return target + " has no public " + method + " taking " + args.Length + " arguments";
        ParameterInfo[] ps = m.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            Type t = ps[i].ParameterType;
            if (t.IsAssignableFrom(typeof(PointerEventData)))
            {
                // A touch's event data: the screen point tapped, typed as x,y.
                float[] xy = args[i].Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                values[i] = new PointerEventData(EventSystem.current) { position = new Vector2(xy[0], xy[1]) };
            }
            else
                values[i] = t.IsEnum ? Enum.Parse(t, args[i], true) : Convert.ChangeType(args[i], t, CultureInfo.InvariantCulture);
        }
        try
        {
            m.Invoke(c, values);
        }
        catch (TargetInvocationException e)
        {
            return "error: " + e.InnerException;
        }
        Frame();
        return "";
    }

    /// <summary>What the screen shows: each active object with what it displays, popups on top (last).</summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        StringBuilder popups = new StringBuilder();
        foreach (GameObject root in Engine.RootObjects.ToList())
        {
            StringBuilder to = root.GetComponent<BasePopup>() != null ? popups : screen;
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                string shown = Shows(t.gameObject);
                if (shown.Length > 0)
                    to.Append(Path(t.gameObject)).Append(shown).Append('\n');
            }
        }
        return screen.Append(popups).ToString();
    }

    static string Shows(GameObject go)
    {
        StringBuilder s = new StringBuilder();
        Text text = go.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text))
            s.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        InputField input = go.GetComponent<InputField>();
        if (input != null && !string.IsNullOrEmpty(input.text))
            s.Append(" input=\"").Append(input.text).Append('"');
        Slider slider = go.GetComponent<Slider>();
        if (slider != null)
            s.Append(" slider=").Append(slider.value.ToString("0.###", CultureInfo.InvariantCulture));
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null)
            s.Append(" toggle=").Append(toggle.isOn ? "on" : "off");
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null)
            s.Append(" sprite=").Append(image.sprite.name);
        return s.ToString();
    }

    public static string Path(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
            path = t.name + "/" + path;
        return path;
    }
}
