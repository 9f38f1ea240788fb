// Base of the tests: a fresh engine, save folder and registrations per test; the game started as the host starts it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Gameplay;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static GameTest()
    {
        // Read once by the stand-in, on first use of Application.persistentDataPath.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "program-tests-" + Environment.ProcessId));
    }

    protected GameTest()
    {
        Host.Reset();
        DropDestroyedHandlers();
        foreach (string file in Directory.GetFiles(Application.persistentDataPath))
        {
            File.Delete(file);
        }
        ApplicationHandler.IsAllowBack = true;
        Game.Register();
        UnityEngine.Random.InitState(7);
    }

    public virtual void Dispose() => Host.Reset();

    /// <summary>
    /// Host.Reset destroys objects without OnDestroy, so the game's static events would still call the previous
    /// test's objects: their handlers are dropped, as the objects' own OnDestroy would have done on a scene change.
    /// </summary>
    static void DropDestroyedHandlers()
    {
        foreach (var (_, field, handlers) in StaticHandlers().ToList())
        {
            Delegate kept = null;
            foreach (Delegate h in handlers.GetInvocationList())
            {
                if (!(h.Target is UnityEngine.Object target) || target != null) kept = Delegate.Combine(kept, h);
            }
            field.SetValue(null, kept);
        }
    }

    /// <summary>The static delegate fields of the game and of the scene manager, with their handlers.</summary>
    static IEnumerable<(Type type, FieldInfo field, Delegate handlers)> StaticHandlers() =>
        from type in typeof(GameInit).Assembly.GetTypes().Append(typeof(SceneManager))
        where !type.ContainsGenericParameters
        from field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        where !field.IsInitOnly && field.GetValue(null) is Delegate
        select (type, field, (Delegate)field.GetValue(null));

    /// <summary>The static events of the game and of the scene manager call no destroyed object, and none twice.</summary>
    protected static void AssertHandlersLiveAndSingle()
    {
        var left = new List<string>();
        foreach (var (type, field, handlers) in StaticHandlers())
        {
            Delegate[] list = handlers.GetInvocationList();
            left.AddRange(list
                .Where(h => h.Target is UnityEngine.Object target && (target == null || list.Count(o => o.Equals(h)) > 1))
                .Select(h => type.Name + "." + field.Name + " -> " + h.Method.DeclaringType.Name + "." + h.Method.Name));
        }
        Assert.Empty(left);
    }

    protected static ComponentCacher Cacher => ComponentCacher.Instance;
    protected static StickmanController Stickman => Cacher.StickmanController;
    protected static Vector3 PlayerPosition => Cacher.PlayerMovement.transform.position;

    protected static IEnumerable<T> Active<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy);

    /// <summary>No more enemies or sword traps are generated.</summary>
    protected static void NoEnemiesOrTraps()
    {
        Cacher.StageManager.enemyRangeValue = new RangeValue { fromValue = 0, toValue = 1 };
        Cacher.StageManager.swordTrapRangeValue = new RangeValue { fromValue = 0, toValue = 1 };
    }

    /// <summary>Loads the scene and runs frames until the game state reaches START (or fails after 5 s).</summary>
    protected static void StartRun()
    {
        bool started = false;
        GameStateManager.GameStateChanged onState = s => started |= s == GameState.START;
        GameStateManager.gameStateChanged += onState;
        try
        {
            SceneManager.LoadScene("Gameplay");
            for (int i = 0; i < 300 && !started; i++) Host.Frame();
            Assert.True(started, "START was not raised");
            Host.Frame();
        }
        finally
        {
            GameStateManager.gameStateChanged -= onState;
        }
    }

    /// <summary>Taps the named HUD button as a user would.</summary>
    protected static void Press(string button)
    {
        Button b = Build.Find<Button>(button);
        Assert.NotNull(b);
        Assert.True(b.Press(), button + " did nothing");
        Host.Frame();
    }

    /// <summary>Runs frames until the condition holds; false after the limit.</summary>
    protected static bool Until(Func<bool> condition, int frames = 300)
    {
        for (int i = 0; i < frames; i++)
        {
            if (condition()) return true;
            Host.Frame();
        }
        return condition();
    }
}
