using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene and empty PlayerPrefs; Program.Load starts the host's scene.
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Input.touchSupported = false;
        Stop();
    }

    // The game stops: PlayerPrefs stay, nothing else does.
    protected static void Stop()
    {
        GameObject.Scene.Clear();
        UsernameWindow.instance = null;
    }

    protected static T Get<T>(string name)
    {
        return Program.Find(name).GetComponent<T>();
    }

    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public virtual void Dispose()
    {
    }
}
