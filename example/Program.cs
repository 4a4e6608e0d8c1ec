// The example plays Unity's part on the stand-in engine in stubs/: it builds the game scene, runs
// frames in real time and turns typed lines into button clicks ("DecisionManager.OnYes") and key
// presses ("key K"); "quit" or the end of the input ends it. After each line it prints the screen.
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Each Step advances game time by this amount. The 16 ms sleep below keeps that close to real
    /// time.
    /// </summary>
    private const float FrameStep = 1f / 60f;

    public static void Main()
    {
        GameScene.Build();

        // Console reading runs on its own thread, so frames keep running while no line is typed.
        // The main loop only ever calls TryTake.
        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string typed;
            while ((typed = Console.ReadLine()) != null) lines.Add(typed.Trim());
            // Ending the adding lets IsCompleted turn true once every typed line has been taken.
            lines.CompleteAdding();
        });
        // A background thread left blocked in ReadLine does not keep the process alive after Main
        // returns.
        reader.IsBackground = true;
        reader.Start();

        // The first frame destroys the queued loader and sends Start to every active behaviour
        // before the first screen is printed.
        Engine.Step(FrameStep);
        PrintScreen();
        while (SceneManager.GetActiveScene().name != "EndScene")
        {
            Thread.Sleep(16);
            bool got = lines.TryTake(out string line);
            // When a line is taken, only "quit" stops the loop. When none is taken, the loop stops
            // only if input has ended and nothing is left, and it returns without the game-over
            // line.
            if (got ? line == "quit" : lines.IsCompleted) return;
            // The action runs between frames, so its queued destroys and scene load happen at the
            // start of the next Step. The screen is printed after that frame.
            if (got) Act(line);
            Engine.Step(FrameStep);
            if (got) PrintScreen();
        }
        Console.WriteLine("Scene EndScene loaded: game over.");
    }

    // "Type.Method" calls that public method, without arguments, on the scene's active component of
    // that type, as a Unity button's OnClick does.
    private static void Act(string line)
    {
        if (line.StartsWith("key "))
        {
            // Enum.TryParse is case-sensitive here, so "key k" is reported as unknown.
            if (Enum.TryParse(line.Substring(4), out KeyCode key)) Engine.PressKey(key);
            else Console.WriteLine("Unknown key: " + line.Substring(4));
            return;
        }

        string[] parts = line.Split('.');
        // Exactly one dot is required. The type name is looked up in the game's assembly by full
        // name.
        Type type = parts.Length == 2 ? typeof(GameManager).Assembly.GetType(parts[0]) : null;
        // With Type.EmptyTypes, only a public instance method taking no parameters matches.
        MethodInfo method = type != null && typeof(Component).IsAssignableFrom(type)
            ? type.GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes)
            : null;
        if (method == null)
        {
            Console.WriteLine("Unknown type or method: " + line);
            return;
        }

        // The generic FindFirstObjectByType is called with the runtime type. It returns the first
        // match on an active object, in creation order.
        var target = (Object)typeof(Object).GetMethod("FindFirstObjectByType").MakeGenericMethod(type).Invoke(null, null);
        if (target == null)
        {
            Console.WriteLine("No active " + type.Name + " in the scene.");
            return;
        }
        try
        {
            method.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            // The script's own exception is logged and the loop goes on.
            Debug.LogException(e.InnerException);
        }
    }

    private static void PrintScreen()
    {
        GameManager gm = GameManager.I;
        // Health is shown with at most one decimal, so 72.46 prints as 72.5.
        Console.WriteLine($"Day {gm.CurrentDay} | mask {gm.MandatoryMaskToday} | health {gm.Health:0.#} | cash {gm.Cash} | " +
            $"mistakes {gm.MistakesToday}/{gm.AllowedMistakesPerDay} | accepted {gm.AcceptedToday} (in the mask {gm.AcceptedWithMandatoryMaskToday})");
        var canvas = Object.FindFirstObjectByType<Canvas>();
        if (canvas != null) PrintUnder(canvas.transform);
        var shutter = Object.FindFirstObjectByType<ShutterManager>();
        if (shutter != null) Console.WriteLine($"  shutter height {shutter.shutterRect.sizeDelta.y:0.#}");
    }

    private static void PrintUnder(Transform t)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!t.gameObject.activeInHierarchy) return;
        var image = t.GetComponent<Image>();
        if (image != null && image.enabled)
            Console.WriteLine($"  image {t.name}: {(image.sprite != null ? image.sprite.name : "none")}, alpha {image.color.a:0.##}");
        var text = t.GetComponent<TextMeshProUGUI>();
        // Newlines become ", ", so the inventory's stacks print on one line.
        if (text != null) Console.WriteLine($"  text {t.name}: {text.text?.Replace("\n", ", ")}");
        for (int i = 0; i < t.childCount; i++) PrintUnder(t.GetChild(i));
    }
}
