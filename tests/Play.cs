using System;
using System.IO;
using Market;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the player would, from the host's loading scene, in a fresh data folder.
public class Play
{
    /// <summary>
    /// A new folder per instance, so saved coins, keys and best score from one test never reach
    /// another.
    /// </summary>
    public readonly string Data = Path.Combine(Path.GetTempPath(), "powerskate-" + Guid.NewGuid().ToString("N"));

    public Play(bool toMenu = true)
    {
        Host.Start(Data, false);
        if (toMenu)
            Host.Wait(0.5f);
    }

    public string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
            Host.Run(command, output);
        return output.ToString();
    }

    public string Screen()
    {
        StringWriter output = new StringWriter();
        Host.Show(output);
        return output.ToString();
    }

    public static T Find<T>(string name) where T : Component
    {
        // Throws when no active object has that name.
        return GameObject.Find(name).GetComponent<T>();
    }

    public static string Text(string path)
    {
        foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>())
        {
            // Matches by suffix, so a short path also hits deeper objects; the first match wins,
            // and null means none matched.
            if (Host.Path(text.gameObject).EndsWith(path))
                return text.text;
        }
        return null;
    }
}
