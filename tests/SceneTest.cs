using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the example's runner scene from empty, reads what it prints, and quits it after.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected RunnerScene m_scene;

    StringWriter m_output = new StringWriter();
    TextWriter m_console = Console.Out;

    protected SceneTest()
    {
        Console.SetOut(m_output);
        m_scene = RunnerScene.Build();
        // The background interval would take pooled sources at random times; its own test starts it.
        m_scene.m_background.gameObject.SetActive(false);
    }

    protected string Output
    {
        get { return m_output.ToString(); }
    }

    protected static AudioManager Manager
    {
        get { return AudioManager.Instance; }
    }

    protected static void Run(float seconds)
    {
        RunnerScene.Run(seconds);
    }

    public void Dispose()
    {
        Host.Quit();
        Console.SetOut(m_console);
    }
}
