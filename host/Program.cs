// The start's command line: dotnet run --project host [-- [--data DIR] [--lang English|Korean] [--server URL]
//   [--time URL] [--chat URL] [script]]. Reads commands from the script, then from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        GameHost host = new GameHost();
        string script = null;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--data": host.DataFolder = Path.GetFullPath(args[++i]); break;
                case "--lang": host.Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i], true); break;
                case "--server": host.GameServerUrl = args[++i]; break;
                case "--time": host.TimeServerUrl = args[++i]; break;
                case "--chat": host.ChatServerUrl = args[++i]; break;
                default: script = args[i]; break;
            }
        }
        // The loading bar as the Loading scene's MEC coroutine fills it, shown while the start runs.
        float shown = -1f;
        UnityEngine.StandIn.Engine.FrameUpdate += () => {
            if (LoadingPanel.Instance != null && LoadingPanel.Instance.gameObject.activeInHierarchy && LoadingPanel.Instance.barLoading.value != shown)
                Console.WriteLine("loading bar " + (shown = LoadingPanel.Instance.barLoading.value).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
        };
        host.Start();
        Console.WriteLine("Main scene reached. Commands: press <object path or Type[#n]> <Method> [args], wait <seconds>, screen, pause, resume, back, quit");
        TextReader[] inputs = script != null ? new[] { File.OpenText(script), Console.In } : new[] { Console.In };
        foreach (TextReader input in inputs)
        {
            string line;
            while (!host.Quit && !UnityEngine.StandIn.Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                string output = host.Execute(line);
                if (output.Length > 0)
                    Console.WriteLine(output.TrimEnd('\n'));
            }
        }
        host.Stop();
        return 0;
    }
}
