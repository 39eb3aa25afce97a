using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Static events and singletons are shared: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from nothing: no objects, no PlayerPrefs, no event subscribers left over from
/// an earlier scene, and a fixed random seed.
/// </summary>
public abstract class HostTest
{
    protected HostTest()
    {
        Fresh();
    }

    protected static void Fresh()
    {
        Host.Reset();
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !type.ContainsGenericParameters)
                {
                    field.SetValue(null, null);
                }
            }
        }
        CarLaunchPoint.m_first = true;
        GameManager.GameRunning = false;
        UnityEngine.Random.InitState(7);
    }

    /// <summary>
    /// The example's main scene, after its first frame.
    /// </summary>
    protected static void Boot()
    {
        GameScene.Start();
        Host.Frame();
    }

    /// <summary>
    /// A scene made by the test, loaded as the only one.
    /// </summary>
    protected static void Scene(Action build)
    {
        Host.RegisterScene("Test", build);
        SceneManager.LoadScene("Test");
    }

    protected static void Tap(string name)
    {
        Button button = Host.Find(name).GetComponent<Button>();
        Assert.True(button.gameObject.activeInHierarchy && button.interactable, name + " can't be tapped");
        button.onClick.Invoke();
    }

    protected static bool CanTap(string name)
    {
        Button button = Host.Find(name).GetComponent<Button>();
        return button.gameObject.activeInHierarchy && button.interactable;
    }

    protected static string Text(string name)
    {
        return Host.Find(name).GetComponent<Text>().text;
    }

    protected static bool Shown(string name)
    {
        return Host.Find(name).activeInHierarchy;
    }

    protected static T Get<T>(object target, string field)
    {
        for (Type t = target as Type ?? target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo info = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                return (T)info.GetValue(target is Type ? null : target);
            }
        }
        throw new ArgumentException(field);
    }

    protected static T Make<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The clips on the sound manager's effect sources, in source order.
    /// </summary>
    protected static List<string> Effects()
    {
        List<string> clips = new List<string>();
        foreach (AudioSource source in BELROREN.SoundManager.Instance.GetComponents<AudioSource>())
        {
            clips.Add(source.clip == null ? null : source.clip.name);
        }
        return clips;
    }

    protected static string Console(Action action)
    {
        TextWriter console = System.Console.Out;
        StringWriter captured = new StringWriter();
        System.Console.SetOut(captured);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return captured.ToString();
    }
}
