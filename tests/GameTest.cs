using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a fresh process would: an empty world, the game's statics at their defaults,
// no sign-in, an empty save-server folder; standard output is captured.
public abstract class GameTest
{
    protected readonly StringWriter Output = new StringWriter();
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "save-test-" + Guid.NewGuid().ToString("N"));

    // The game's static fields as their type initializers left them; a type initializer runs only once,
    // so each test gets fresh copies of these values.
    static readonly (FieldInfo field, object value)[] Initial;

    static GameTest()
    {
        Scenes.Register();
        Initial = typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
            .Select(f => (f, Copy(f.GetValue(null)))).ToArray();
    }

    // Arrays (also jagged) and lists are copied, so that a test's changes to them don't outlive it.
    static object Copy(object value)
    {
        if (value is Array a)
        {
            Array copy = (Array)a.Clone();
            for (int i = 0; i < copy.Length; i++)
                copy.SetValue(Copy(copy.GetValue(i)), i);
            return copy;
        }
        return value is IList list ? Activator.CreateInstance(value.GetType(), list) : value;
    }

    protected GameTest()
    {
        Engine.Reset();
        foreach ((FieldInfo field, object value) in Initial)
            field.SetValue(null, Copy(value));
        Environment.SetEnvironmentVariable("SIGNIN_USER_ID", null);
        Environment.SetEnvironmentVariable("SAVE_SERVER_DIR", SaveDir);
        Console.SetOut(Output);
    }

    // Loads a scene as the game does and runs the frames that awake and start it.
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Run(2 * Engine.FrameTime);
    }

    protected static void Input(params string[] lines)
    {
        foreach (string line in lines)
            Program.Run(line);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Find<T>(string name) => Find(name).GetComponent<T>();
    protected static string Text(string name) => Find<tk2dTextMesh>(name).text;
    protected static int Count(string name) => Engine.Objects.Count(o => o.name == name && o.activeInHierarchy);
}
