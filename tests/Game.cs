/*
 * Wraps one launch of the game for tests. The constructor redirects Console output, resets the
 * engine, sets language and platform, and sends every HTTP request through a local server that
 * serves a content folder. It then registers the channel's scenes, loads a scene and advances one
 * frame. The helpers find objects by path, read their texts, and drive Program with taps and
 * commands. Set and Get reach private fields through Scenes.Field. Dispose releases the finger,
 * resets the engine and restores the console. Because a launch swaps process-wide state, the
 * assembly attribute below makes the tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One launch of the game: Main Screen built by the player's own scene code, with fresh
/// PlayerPrefs, a chosen language, platform and channel, driven with the player's commands.
/// </summary>
public sealed class Game : IDisposable
{
    /// <summary>
    /// Maps each content folder to the port of the server serving it. Being static, each folder's
    /// server is started once and reused by every later Game in the run. Entries are never removed.
    /// </summary>
    static readonly Dictionary<string, int> servers = new Dictionary<string, int>();
    /// <summary>
    /// Default folder served to the game, found under stubs/WebServer/content of the nearest
    /// ancestor directory that holds a stubs folder.
    /// </summary>
    public static readonly string Content = Path.Combine(Root(), "stubs", "WebServer", "content");
    /// <summary>
    /// Captured at construction so Dispose can put the real console back after the redirect.
    /// </summary>
    readonly TextWriter console = Console.Out;
    /// <summary>
    /// Collects everything the game writes to Console during this launch, such as host calls, HTTP
    /// replies and OpenURL lines. Output exposes it, and each launch starts with an empty writer.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public Game(Constant.QuDaoType channel = Constant.QuDaoType.TEST, SystemLanguage language = SystemLanguage.English,
        RuntimePlatform platform = RuntimePlatform.Android, string content = null, bool freshPrefs = true, int scene = 1)
    {
        // Redirected before anything else so that lines written while the scene loads are captured
        // too.
        Console.SetOut(output);
        Engine.Reset();
        // Skipped by Relaunch, so values saved by the previous launch stay readable.
        if (freshPrefs) PlayerPrefs.UseFile(null);
        Application.systemLanguage = language;
        Application.platform = platform;
        // All HttpClient traffic goes to this loopback port. An empty content string yields a port
        // nothing listens on, so every download fails.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + Server(content ?? Content));
        // These static fields outlive a launch, so they are emptied before the next scene loads.
        NorvarixAdsUI.dataWWW = "";
        PrivacyPolicy.dataPrivacyPolicy = "";
        Scenes.Register(channel);
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        // Advances one 1/60 s step so the freshly loaded scene has run once before the test acts.
        Wait(1 / 60f);
    }

    /// <summary>Quits and launches again with the same PlayerPrefs.</summary>
    public Game Relaunch(Constant.QuDaoType channel = Constant.QuDaoType.TEST)
    {
        // The old launch is disposed first, because the new one redirects the console and resets
        // the engine again.
        Dispose();
        // Language and platform carry over. Content falls back to the default folder and the scene
        // to 1, so a custom folder or scene from the first launch is not kept.
        return new Game(channel, Application.systemLanguage, Application.platform, freshPrefs: false);
    }

    public string Output => output.ToString();

    /// <summary>
    /// Splits on single spaces, so "slide BallSliders0 0.5" reaches Program as three arguments.
    /// </summary>
    public void Run(string command) => Program.Run(command.Split(' '));
    public void Wait(float seconds) => Program.Wait(seconds);
    /// <summary>
    /// Fails the test with "refused &lt;name&gt;" when Program.Tap returns false. Tests that expect
    /// a refusal call Program.Tap directly instead.
    /// </summary>
    public void Tap(string name) => Assert.True(Program.Tap(name), "refused " + name);
    public void Down(float x = 540, float y = 960) => Run("down " + x + " " + y);

    public static T Get<T>(string path) where T : Component => GameObject.Find(path).GetComponent<T>();
    public static GameObject Child(string path, string name)
    {
        Transform parent = GameObject.Find(path).transform;
        // Searches direct children only. First throws InvalidOperationException when no child has
        // that name.
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).First(t => t.gameObject.name == name).gameObject;
    }

    public static string Text(string path) => Get<Text>(path).text;
    /// <summary>
    /// A missing window gives null, and null == 1 is false. So this is true only for a window that
    /// exists and is fully visible.
    /// </summary>
    public static bool Open(string window) => GameObject.Find(window)?.GetComponent<CanvasGroup>().alpha == 1;
    /// <summary>
    /// Parses the counter label, so a label that isn't an integer makes int.Parse throw.
    /// </summary>
    public static int Coins => int.Parse(Text("Canvas/TopPanelMenu/CoinsPanel/Count"));
    public static int Energy => int.Parse(Text("Canvas/TopPanelMenu/EnergyPanel/Count"));

    /// <summary>Sets a field by name, private ones too, as a scene file would.</summary>
    public static T Set<T>(T target, string field, object value)
    {
        Scenes.Field(target.GetType(), field).SetValue(target, value);
        return target;
    }

    public static object Get(object target, string field) => Scenes.Field(target.GetType(), field).GetValue(target);

    /// <summary>
    /// Sum of absolute RGB differences, ignoring alpha. For example, (1, 0, 0) against (0.9, 0.1,
    /// 0) gives 0.2.
    /// </summary>
    public static float Distance(Color a, Color b) => Mathf.Abs(a.r - b.r) + Mathf.Abs(a.g - b.g) + Mathf.Abs(a.b - b.b);

    /// <summary>A port that nothing listens on.</summary>
    public static int ClosedPort()
    {
        // Port 0 lets the OS pick a free port. Stopping the listener straight away leaves that
        // port closed, so connections to it are refused.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>The web servers' stand-in serving that folder, started once.</summary>
    static int Server(string content)
    {
        // An empty content string means no server at all.
        if (content == "") return ClosedPort();
        if (servers.TryGetValue(content, out int port)) return port;
        TcpListener listener = WebServer.Start(0);
        // A background thread, so a server still blocked in Serve cannot keep the test process
        // alive.
        new Thread(() => WebServer.Serve(listener, content)) { IsBackground = true }.Start();
        return servers[content] = ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static string Root()
    {
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    public void Dispose()
    {
        // Releases any finger left down by Down before the engine is reset.
        Run("up");
        Engine.Reset();
        Console.SetOut(console);
    }
}
