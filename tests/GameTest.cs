using System;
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

    static GameTest()
    {
        Scenes.Register();
    }

    protected GameTest()
    {
        Engine.Reset();
        foreach (Type t in typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            t.TypeInitializer?.Invoke(null, null);
        }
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
