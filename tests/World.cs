// Builds the scene through play/ and drives it as play/ does; the engine stand-in is one world, so
// the tests run one at a time.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World
{
    protected readonly Session session;

    protected World()
    {
        File.Delete("PlayerPrefs.txt");
        session = new Session(TextWriter.Null);
        TimerScript.currentTime = 0;
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines) session.Run(line);
    }

    protected static T Find<T>(string name) where T : Component
    {
        return Host.Scene().Where(go => go.name == name).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    protected static Movement Player { get { return Find<Movement>("PlayerParent"); } }
    protected static Camera_Stuff Cam { get { return Find<Camera_Stuff>("MainCamera"); } }

    /// <summary>From the splash screen through the mode menu into arcade mode, until the camera has
    /// closed in and the player's input is unlocked.</summary>
    protected void Arcade()
    {
        Run("1", "send pressStart_ t_ChooseMode", "send pressStart_ t_ArcadeMode__HUD", "100");
    }
}
