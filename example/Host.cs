// The host: plays Unity's part for the game. It registers the resources and scenes, starts the loading
// scene, runs the frames, turns typed commands into touches, keys and tilt, and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Every step advances the engine by this fixed 1/60 s, so a time in seconds becomes
    /// round(seconds / FrameTime) frames: 0.5 s is 30 frames and 1 s is 60.
    /// </summary>
    public const float FrameTime = 1f / 60f;
    public const string Help = "commands: tap NAME | hold NAME SECONDS | swipe up|left|right | tilt left|right [SECONDS] | escape | wait SECONDS | show | quit";

    /// <summary>
    /// The order matters: the prefabs must be registered before any scene is built, because scene
    /// builders fetch GUIs through Prefabs.PrefabsListAsset, and ResetGame must be set before
    /// LoadNow builds the loading scene that reads it.
    /// </summary>
    public static void Start(string dataPath, bool reset)
    {
        // With the invariant culture, numbers are parsed and printed with a dot as the decimal
        // mark.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineHost.Reset(1);
        Directory.CreateDirectory(dataPath);
        EngineHost.DataPath = dataPath;
        Builder.Reset();
        Prefabs.Register();
        Scenes.ResetGame = reset;
        Scenes.Register();
        EngineHost.LoadNow(Scenes.Loading);
    }

    public static void Frame()
    {
        EngineHost.Step(FrameTime);
    }

    public static void Wait(float seconds)
    {
        // The frame count is rounded, so wait 0.01 runs one frame (0.6 rounds to 1) and wait 0.005
        // runs none. A zero or negative time runs nothing, and the loop stops early once the game
        // asks to quit.
        for (int i = 0; i < Math.Round(seconds / FrameTime) && !EngineHost.QuitRequested; i++)
            Frame();
    }

    // one command; what it has to say goes to output
    public static void Run(string line, TextWriter output)
    {
        // Only spaces separate words, and runs of spaces collapse, so "tap  btn_menu" works but a
        // tab does not split.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // The scene is taken before the command runs, so Report can tell whether the command
        // changed it.
        string scene = Application.loadedLevelName;
        float seconds;
        switch (words[0])
        {
            case "tap":
            case "hold":
                // Each break in this switch falls through to the unknown-command message with the
                // help text.
                if (words.Length < 2)
                    break;
                Vector2 point;
                string error = Aim(words[1], out point);
                if (error != null)
                {
                    output.WriteLine(error);
                    return;
                }
                // A tap, or a hold with no time given, lasts 0 s: just a Began frame and an Ended
                // frame. A time that does not parse becomes 1 s.
                Touch(point, words[0] == "hold" && words.Length > 2 ? Seconds(words[2]) : 0f);
                Report(scene, output);
                return;
            case "swipe":
                if (words.Length < 2 || (words[1] != "up" && words[1] != "left" && words[1] != "right"))
                    break;
                // The finger moves 100 units per step: left (-100, 0), right (100, 0), up (0,
                // 100).
                Swipe(words[1] == "left" ? -100 : words[1] == "right" ? 100 : 0, words[1] == "up" ? 100 : 0);
                Report(scene, output);
                return;
            case "tilt":
                if (words.Length < 2 || (words[1] != "left" && words[1] != "right"))
                    break;
                // The device leans ±0.4 on x for the given time (default 1 s, 60 frames), then
                // returns to level.
                EngineHost.Acceleration = new Vector3(words[1] == "left" ? -0.4f : 0.4f, 0, 0);
                Wait(words.Length > 2 ? Seconds(words[2]) : 1f);
                EngineHost.Acceleration = Vector3.zero;
                Report(scene, output);
                return;
            case "escape":
                EngineHost.KeysDown.Add(KeyCode.Escape);
                Frame();
                Report(scene, output);
                return;
            case "wait":
                // Unlike hold and tilt, a time that does not parse here is rejected instead of
                // defaulting to 1 s.
                if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    break;
                Wait(seconds);
                Report(scene, output);
                return;
            case "show":
                Show(output);
                return;
            case "quit":
                Application.Quit();
                return;
        }
        output.WriteLine("unknown command: " + line.Trim());
        output.WriteLine(Help);
    }

    /// <summary>
    /// Falls back to 1 s when the word is not a number.
    /// </summary>
    private static float Seconds(string word)
    {
        float seconds;
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) ? seconds : 1f;
    }

    private static void Report(string scene, TextWriter output)
    {
        // Nothing is printed when the game is still running and the scene did not change.
        if (EngineHost.QuitRequested)
            output.WriteLine("the game quit");
        else if (Application.loadedLevelName != scene)
        {
            // the new scene's first frame, as Unity shows it
            Frame();
            output.WriteLine("scene: " + Application.loadedLevelName);
        }
    }

    // a finger down on the point, held for some seconds, then lifted
    private static void Touch(Vector2 point, float seconds)
    {
        // A hold of 1 s gives one Began frame, 60 Stationary frames and one Ended frame: 62 frames
        // in all.
        EngineHost.Touches.Add(new Touch(point.x, point.y, TouchPhase.Began));
        Frame();
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
        {
            EngineHost.Touches.Add(new Touch(point.x, point.y, TouchPhase.Stationary));
            Frame();
        }
        EngineHost.Touches.Add(new Touch(point.x, point.y, TouchPhase.Ended));
        Frame();
    }

    // up the screen or sideways, where no button stands
    private static void Swipe(float dx, float dy)
    {
        // Points are x/y offsets from the Gui Camera, as in Aim. A right swipe goes from x -500 to
        // -400 to -300 over three frames.
        EngineHost.Touches.Add(new Touch(-500, 100, TouchPhase.Began));
        Frame();
        EngineHost.Touches.Add(new Touch(-500 + dx, 100 + dy, TouchPhase.Moved));
        Frame();
        EngineHost.Touches.Add(new Touch(-500 + 2 * dx, 100 + 2 * dy, TouchPhase.Ended));
        Frame();
    }

    private static Camera GuiCamera()
    {
        // The Gui Camera is found by its exact name; without one, nothing is tappable and Aim
        // finds nothing.
        foreach (Camera camera in Camera.allCameras)
        {
            if (camera.name == "Gui Camera")
                return camera;
        }
        return null;
    }

    public static string Path(GameObject go)
    {
        Transform parent = go.transform.parent;
        // A child B of A gives "A/B"; a root object gives just its own name.
        return ReferenceEquals(parent, null) ? go.name : Path(parent.gameObject) + "/" + go.name;
    }

    // the objects a tap can meet: active boxes just in front of the Gui Camera
    private static List<GameObject> Tappable()
    {
        List<GameObject> found = new List<GameObject>();
        Camera camera = GuiCamera();
        if (camera == null)
            return found;
        foreach (BoxCollider box in UnityEngine.Object.FindObjectsOfType<BoxCollider>())
        {
            // Depth is the z distance in front of the camera and must lie in (0, 20]. Boxes more
            // than 1000 below the camera are left out.
            float depth = box.transform.position.z - camera.transform.position.z;
            if (box.enabled && depth > 0 && depth <= 20 && box.transform.position.y > camera.transform.position.y - 1000)
                found.Add(box.gameObject);
        }
        return found;
    }

    private static string Aim(string name, out Vector2 point)
    {
        point = new Vector2();
        // A name may be given plain or as a full path, so two objects that share a name can still
        // be told apart by path.
        List<GameObject> found = Tappable().FindAll(go => go.name == name || Path(go) == name);
        if (found.Count == 0)
            return "nothing to tap named " + name;
        if (found.Count > 1)
            return name + " is not unique: " + string.Join(", ", found.ConvertAll(Path));
        // The tap point is the object's x/y offset from the Gui Camera, with depth dropped.
        Vector3 offset = found[0].transform.position - GuiCamera().transform.position;
        point = new Vector2(offset.x, offset.y);
        return null;
    }

    public static void Show(TextWriter output)
    {
        output.WriteLine("scene: " + Application.loadedLevelName);
        List<GameObject> tappable = Tappable();
        // A name that two or more tappables share is printed as each object's full path, so every
        // entry can be passed back to tap.
        List<string> names = tappable.ConvertAll(go => tappable.FindAll(o => o.name == go.name).Count > 1 ? Path(go) : go.name);
        output.WriteLine("tappable: " + string.Join(", ", names));
        foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
        {
            // Only texts that are not empty and whose renderer is enabled are listed.
            if (text.text.Length > 0 && text.renderer.enabled)
                output.WriteLine("  " + Path(text.gameObject) + ": " + text.text);
        }
    }
}
