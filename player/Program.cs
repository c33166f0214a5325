using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. Loads scene 0, runs frames at 60 a second of game time and
/// takes typed commands from standard input, one a line.
/// Arguments: [TEST|HUAWEI|OPPO|VIVO] [PlayerPrefs file].
/// </summary>
public static class Program
{
    const float Frame = 1f / 60;

    public static void Main(string[] args)
    {
        Constant.QuDaoType channel = args.Length > 0 ? Enum.Parse<Constant.QuDaoType>(args[0], true) : Constant.QuDaoType.TEST;
        PlayerPrefs.UseFile(args.Length > 1 ? args[1] : "player.prefs");
        Application.platform = RuntimePlatform.Android;
        Scenes.Register(channel);
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                if (!Run(words)) break;
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("? " + line);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        Engine.Reset();
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Runs one command; false ends the run.</summary>
    public static bool Run(string[] words)
    {
        switch (words[0])
        {
            case "down":
                Engine.Fingers.Add(new Vector2(Number(words[1]), Number(words[2])));
                if (Engine.Fingers.Count == 1) UnityEngine.Object.FindObjectOfType<UITouch>()?.OnDown();
                break;
            case "move":
                Engine.Fingers[0] = new Vector2(Number(words[1]), Number(words[2]));
                break;
            case "drag":
                Vector2 from = Engine.Fingers[0], to = new Vector2(Number(words[1]), Number(words[2]));
                int frames = Math.Max(1, (int)Math.Round(Number(words[3]) / Frame));
                for (int i = 1; i <= frames && !Engine.QuitRequested; i++)
                {
                    Engine.Fingers[0] = new Vector2(from.x + (to.x - from.x) * i / frames, from.y + (to.y - from.y) * i / frames);
                    Engine.RunFrame(Frame);
                }
                break;
            case "up":
                Engine.Fingers.Clear();
                UnityEngine.Object.FindObjectOfType<UITouch>()?.OnUp();
                break;
            case "tap":
                Console.WriteLine(Tap(words[1]) ? "tapped " + words[1] : "refused " + words[1]);
                break;
            case "slide":
                Slider slider = GameObject.Find(words[1])?.GetComponent<Slider>();
                if (slider != null) slider.value = Number(words[2]);
                else Console.WriteLine("refused " + words[1]);
                break;
            case "wait":
                Wait(Number(words[1]));
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("? " + string.Join(" ", words));
                break;
        }
        return !Engine.QuitRequested;
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Frame); i > 0 && !Engine.QuitRequested; i--) Engine.RunFrame(Frame);
    }

    /// <summary>
    /// Clicks the Button or Toggle of that name or path, refused as Unity's event system would:
    /// inactive, not interactable, hidden graphic, or under a CanvasGroup that blocks no raycasts.
    /// </summary>
    public static bool Tap(string name)
    {
        GameObject go = GameObject.Find(name);
        Selectable selectable = go?.GetComponent<Selectable>();
        if (selectable == null || !selectable.enabled || !selectable.IsInteractable()) return false;
        Image image = go.GetComponent<Image>();
        if (image != null && !image.enabled) return false;
        if (Groups(go.transform).Any(g => !g.blocksRaycasts)) return false;
        if (selectable is Toggle toggle) toggle.isOn = !toggle.isOn;
        else if (selectable is Button button) button.onClick.Invoke();
        else return false;
        return true;
    }

    /// <summary>Each visible Text with its path, and the toy shown.</summary>
    static void Show()
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != "" && !Groups(t.transform).Any(g => g.alpha == 0)))
            Console.WriteLine(Path(text.transform) + ": " + text.text);
        string toy = new[] { "Ball", "PhysicsBall", "Slime" }.FirstOrDefault(n => GameObject.Find("Toys/" + n) != null);
        Console.WriteLine("Toy: " + (toy ?? "none"));
    }

    /// <summary>The CanvasGroups on the object and above it.</summary>
    static System.Collections.Generic.IEnumerable<CanvasGroup> Groups(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            CanvasGroup group = t.gameObject.GetComponent<CanvasGroup>();
            if (group != null) yield return group;
        }
    }

    static string Path(Transform t) => t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
}
