// Builds the scene through play/ and drives it as play/ does; the engine stand-in is one world, so
// the tests run one at a time.
using System.IO;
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
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines) session.Run(line);
    }

    protected static T Find<T>(string name) where T : Component
    {
        foreach (GameObject go in Host.Scene())
            if (go.name == name && go.GetComponent<T>() != null) return go.GetComponent<T>();
        return null;
    }
}
