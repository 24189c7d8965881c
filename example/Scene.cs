// The host's part that Unity plays: builds a scene's objects, fills the scripts' serialized fields,
// wires the buttons, runs the frames and feeds the typed commands in as input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Scene
{
    /// <summary>
    /// Lets reflection find private as well as public instance members, so a script's private Start
    /// or Update and its private serialized fields are reached.
    /// </summary>
    const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
    /// <summary>
    /// Holds each script whose Start has run; HashSet.Add returns false for one already there, so
    /// Start runs once, in the first frame its object is active, even if the object is later
    /// switched off and on.
    /// </summary>
    readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    /// <summary>
    /// Keys are handler names; every value is named Button0, Button1 and so on, except Botan's,
    /// which Status leaves out of its count.
    /// </summary>
    readonly Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();
    readonly GameObject[] cameras;
    public readonly GameObject earth, hito, hito1, obit;
    readonly bool ecliptic;

    public Scene(int variant)
    {
        // GameObject.Find, Input, the sky and the quit flag are static, so they are reset here;
        // otherwise a second Scene, as each test builds, would find the first one's objects.
        Application.LoadEmptyScene();
        ecliptic = variant == 2;
        // Order matters: Status reports the first active camera of this array.
        cameras = new[] { "Main Camera", "Main Camera1", "Camera_S", "Camera_E" }.Select(name => new GameObject(name)).ToArray();
        hito = Rendered("Hito");
        hito1 = Rendered("Hito1");
        obit = Rendered("Obit");
        earth = new GameObject("Earth");
        earth.transform.position = new Vector3(-3f, 0f, 0f);
        var sun = new GameObject("Sun");
        // The controllers stand on their own object, not on Main Camera, which the views switch off.
        var canvas = new GameObject("Canvas");
        if (ecliptic)
        {
            var controller = Add<CameraControll1>(canvas);
            // These two private fields are set by name; if a name does not match, GetField returns
            // null and SetValue throws.
            typeof(CameraControll1).GetField("koudou_onMaterial", Instance).SetValue(controller, new Material { name = "ecliptic" });
            typeof(CameraControll1).GetField("koudou_offMaterial", Instance).SetValue(controller, new Material { name = "plain" });
            Add<ButtonControll1>(canvas);
        }
        else
        {
            Add<CameraControll>(canvas);
            Add<ButtonControll>(canvas);
        }
        // Scripts are called in the order they are added here, so each frame the controllers on
        // Canvas run before the cameras and the Earth's Rotate.
        Add<FollowingCamera>(cameras[0]).target = sun;
        Add<FollowingCamera3>(cameras[1]).target = earth;
        Add<FollowingCamera1>(cameras[2]).target = earth;
        Add<FollowingCamera2>(cameras[3]).target = earth;
        Add<Rotate>(earth);
        var handlers = new List<string> { "Zentai", "Zentai1", "S_E", "E_S", "Hito", "Obit", "Reset", "Endo", "Kaiten" };
        handlers.AddRange(Enumerable.Range(1, 12).Select(month => "Tuki" + month));
        if (ecliptic)
        {
            handlers.Add("Koudou");
        }
        // Buttons are numbered by list position: Zentai is Button0, Endo is Button7, the months
        // are Button9 to Button20, and Koudou, in variant 2 only, is Button21, giving 21 or 22
        // buttons.
        for (int i = 0; i < handlers.Count; i++)
        {
            buttons[handlers[i]] = new GameObject("Button" + i);
        }
        // Botan has its own name, so it stays outside the numbered buttons it hides and shows.
        buttons["Botan"] = new GameObject("Botan");
    }

    GameObject Rendered(string name)
    {
        var rendered = new GameObject(name);
        rendered.AddComponent<Renderer>();
        return rendered;
    }

    T Add<T>(GameObject owner) where T : MonoBehaviour, new()
    {
        var script = owner.AddComponent<T>();
        scripts.Add(script);
        return script;
    }

    /// <summary>
    /// A script without the method is skipped; the method must take no parameters, since Invoke
    /// passes none.
    /// </summary>
    static void Call(MonoBehaviour script, string message) => script.GetType().GetMethod(message, Instance)?.Invoke(script, null);

    // Unity runs FixedUpdate as many times as fixed steps fit in the frame: none in a short one, several in a long one.
    public void Frame(int fixedSteps = 1)
    {
        // Start runs for every newly active script before any update, in a pass of its own.
        foreach (var script in scripts)
        {
            if (script.gameObject.activeSelf && started.Add(script))
            {
                Call(script, "Start");
            }
        }
        // Each message runs over all active scripts before the next message starts: with
        // fixedSteps 2 the order is FixedUpdate, FixedUpdate, Update, LateUpdate.
        foreach (var message in Enumerable.Repeat("FixedUpdate", fixedSteps).Append("Update").Append("LateUpdate"))
        {
            // activeSelf is checked again for each message, so a script whose object is switched
            // off in Update gets no LateUpdate.
            foreach (var script in scripts.Where(s => s.gameObject.activeSelf))
            {
                Call(script, message);
            }
        }
        // Input set before this frame lasts exactly this frame.
        Input.Clear();
    }

    // A button calls its handler on every script that has it: Reset on all six that have one.
    string Click(string handler)
    {
        if (!buttons.TryGetValue(handler, out var button))
        {
            return "no button calls " + handler;
        }
        if (!button.activeSelf)
        {
            return button.name + " (" + handler + ") is hidden";
        }
        // This GetMethod uses default flags, so it finds public methods only; a private handler of
        // that name is never clicked.
        foreach (var script in scripts.Where(s => s.GetType().GetMethod(handler) != null))
        {
            Call(script, handler);
        }
        // Null means the click went through; Run then plays one frame with no input.
        return null;
    }

    public string Status()
    {
        var camera = cameras.FirstOrDefault(c => c.activeSelf);
        // The sky appears only in variant 2; a null skybox leaves nothing after "sky ".
        var sky = ecliptic ? ", sky " + RenderSettings.skybox?.name : "";
        // The button count takes only shown objects whose names start with Button, out of all
        // buttons but Botan: "21 of 21" in variant 1 before Botan hides them.
        return (camera == null ? "no camera" : $"{camera.name} at {camera.transform.position} facing {camera.transform.facing}")
            + $"\nEarth at {earth.transform.position}, spin {earth.transform.eulerAngles.y.ToString("F1", CultureInfo.InvariantCulture)}"
            + $"\npersons {Shown(hito)}, orbit {Shown(obit)}{sky}"
            + $", buttons shown {buttons.Values.Count(b => b.activeSelf && b.name.StartsWith("Button"))} of {buttons.Count - 1}";
    }

    // One typed command: its input for one frame (or N), the frames, then what a user would see.
    public string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        // numbers[i] mirrors words[i], and index 0, the command word, stays 0; only the four
        // commands that take numbers are parsed, so the 3 in "key H 3" is left to Count.
        var numbers = new float[words.Length];
        for (int i = 1; i < words.Length; i++)
        {
            // Parsing comes before the word-count match, so "scroll x" gives "bad number: x"
            // rather than an unknown command.
            if (words[0] is "drag" or "scroll" or "touch" or "pinch" && !float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]))
            {
                return "bad number: " + words[i];
            }
        }
        // Only key and frames change this; every other command plays one frame.
        int frames = 1;
        Action<int> input;
        switch (words[0], words.Length)
        {
            case ("click", 2):
                var refused = Click(words[1]);
                if (refused != null)
                {
                    return refused;
                }
                input = frame => { };
                break;
            case ("key", 2):
            case ("key", 3):
                // Names are checked first because Enum.Parse would also accept a number string
                // such as 3 that names no key.
                if (!Enum.GetNames<KeyCode>().Contains(words[1]))
                {
                    return "unknown key: " + words[1];
                }
                var key = Enum.Parse<KeyCode>(words[1]);
                if (words.Length == 3 && !Count(words[2], out frames))
                {
                    return "bad number: " + words[2];
                }
                // The key is held in every frame but down only in frame 0: "key H 3" gives GetKey
                // true three times and GetKeyDown once.
                input = frame =>
                {
                    Input.keys.Add(key);
                    if (frame == 0)
                    {
                        Input.keysDown.Add(key);
                    }
                };
                break;
            case ("drag", 3):
                input = frame =>
                {
                    // "drag 90 30" holds the left button for one frame with Mouse X 90 and Mouse Y
                    // 30.
                    Input.mouseButton = true;
                    Input.axes["Mouse X"] = numbers[1];
                    Input.axes["Mouse Y"] = numbers[2];
                };
                break;
            case ("scroll", 2):
                input = frame => Input.axes["Mouse ScrollWheel"] = numbers[1];
                break;
            case ("touch", 3):
                input = frame => Input.touches = new[] { new Touch { deltaPosition = new Vector2(numbers[1], numbers[2]), phase = TouchPhase.Moved } };
                break;
            case ("pinch", 2):
                // The first touch stays at the origin and the second, 1000 away before, moves by
                // the number, so "pinch -500" brings them from 1000 apart to 500.
                input = frame => Input.touches = new[]
                {
                    new Touch { phase = TouchPhase.Moved },
                    new Touch { position = new Vector2(1000f + numbers[1], 0f), deltaPosition = new Vector2(numbers[1], 0f), phase = TouchPhase.Moved },
                };
                break;
            case ("frames", 2):
                if (!Count(words[1], out frames))
                {
                    return "bad number: " + words[1];
                }
                input = frame => { };
                break;
            default:
                // A command that matches no case, or has the wrong word count, runs no frame;
                // "click" with three words ends here too.
                return "unknown command: " + line.Trim();
        }
        // Input is set before each frame and cleared by it; a quit request stops the remaining
        // frames.
        for (int frame = 0; frame < frames && !Application.quitRequested; frame++)
        {
            input(frame);
            Frame();
        }
        return Status();
    }

    static string Shown(GameObject rendered) => rendered.GetComponent<Renderer>().enabled ? "shown" : "hidden";

    /// <summary>
    /// Frame counts must be positive whole numbers: 0 and -1 are refused.
    /// </summary>
    static bool Count(string word, out int count) => int.TryParse(word, out count) && count > 0;
}
