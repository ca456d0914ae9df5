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
        GameJolt_API_Manager.UserVerified = false;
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

    /// <summary>No portals and no ghost, for the tests of the player's own rules.</summary>
    protected static void Quiet()
    {
        Find<Spawn>("Spawner").enabled = false;
        GameObject.Find("Yuurei").SetActive(false);
    }

    /// <summary>An instance of a skeleton prefab with its body moved to the point, as a portal makes
    /// one; its Start runs on the next frame.</summary>
    protected static T Summon<T>(string prefab, float x, float y = 0) where T : Component
    {
        GameObject made = (GameObject)Object.Instantiate(Resources.Load(prefab), Vector3.zero, Quaternion.identity);
        made.transform.GetChild(0).position = new Vector3(x, y, 0);
        return made.transform.GetChild(0).GetComponent<T>();
    }

    protected static GameObject Prefab(string resource, string child)
    {
        return ((GameObject)Resources.Load(resource)).transform.Find(child).gameObject;
    }

    /// <summary>From the splash screen (any key) through the mode menu into arcade mode, until the
    /// camera has closed in and the player's input is unlocked.</summary>
    protected void Arcade()
    {
        Run("hold Return", "1", "release Return", "150", "send pressStart_ t_ChooseMode", "send pressStart_ t_ArcadeMode__HUD", "100");
    }
}
