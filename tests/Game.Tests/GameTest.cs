using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the Play project's build list and the stand-in's input, with the save
/// folder pointed at a temporary directory. A test fails if the game writes any error.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter _standardError = Console.Error;
    readonly StringWriter _errors = new StringWriter();
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset();
        Scenes.Register();
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;
        Console.SetError(_errors);
    }

    public void Dispose()
    {
        Console.SetError(_standardError);
        Directory.Delete(saveFolder, true);
        Assert.Equal("", _errors.ToString());
    }

    protected static GameManager Game
    {
        get { return GameManager.instance; }
    }

    protected static PlayerBehaviour Player
    {
        get { return GameManager.instance.player; }
    }

    protected static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Host.Frame();
    }

    protected static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Host.Frame();
        }
    }

    protected static void Press(string button)
    {
        Host.SetButton(button, true);
        Host.Frame();
        Host.SetButton(button, false);
        Host.Frame();
    }

    // Holds an axis for one navigation step.
    protected static void Step(string axis, float value)
    {
        Host.SetAxis(axis, value);
        Host.Frame();
        Host.SetAxis(axis, 0);
        Host.Frame();
    }

    // PLAY on the Menu, as a player starts a new game.
    protected static void NewGame()
    {
        Load("Menu");
        Wait(0.1f);
        Press("Submit");
        Wait(0.1f);
    }

    // Walks the player with the axes until it stands at (x, y).
    protected static void WalkTo(float x, float y)
    {
        for (int frame = 0; frame < 60 * 30; frame++)
        {
            Vector3 p = Player.transform.position;
            float h = Math.Abs(x - p.x) > 0.05f ? Math.Sign(x - p.x) : 0;
            float v = Math.Abs(y - p.y) > 0.05f ? Math.Sign(y - p.y) : 0;
            Host.SetAxis("Horizontal", h);
            Host.SetAxis("Vertical", v);
            if (h == 0 && v == 0)
            {
                break;
            }
            Host.Frame();
        }
        Host.Frame();
    }

    // The texts shown under an object of the interface, in order.
    protected static string Texts(string objectName)
    {
        string all = "";
        foreach (Text text in GameObject.Find(objectName).GetComponentsInChildren<Text>())
        {
            all += text.text + "\n";
        }
        return all;
    }
}
