using System;
using System.IO;
using System.Linq;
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

    // Walks there; when the teleport to World01 at (-6, 3) lies in the box the way spans, along x
    // then y (or y then x) around it.
    protected static void Walk(float x, float y)
    {
        Vector3 p = Player.transform.position;
        if (Spans(p.x, p.y, x, y))
        {
            if (Spans(p.x, p.y, x, p.y) || Spans(x, p.y, x, y))
            {
                WalkTo(p.x, y);
            }
            else
            {
                WalkTo(x, p.y);
            }
        }
        WalkTo(x, y);
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 0);
    }

    static bool Spans(float x0, float y0, float x1, float y1)
    {
        return System.Math.Max(x0, x1) > -7 && System.Math.Min(x0, x1) < -5 && System.Math.Max(y0, y1) > 2 && System.Math.Min(y0, y1) < 4;
    }

    // Walks up to the NPC of that name (Elder, Smith or Hermit) and opens its dialogue.
    protected static void TalkTo(string npc)
    {
        Vector3 at = GameObject.Find(npc).transform.position;
        Walk(at.x - System.Math.Sign(at.x) * 0.5f, at.y - System.Math.Sign(at.y) * 0.5f);
        Press("Submit");
    }

    // On the selected quest of the open dialogue: Submit shows it, Submit accepts it, Submit
    // opens the dialogue again (the first quest selected).
    protected static void AcceptSelectedQuest()
    {
        Press("Submit");
        Press("Submit");
        Press("Submit");
    }

    // Returns the selected quest of the open dialogue and opens the dialogue again.
    protected static void ReturnSelectedQuest()
    {
        Press("Submit");
        Press("Submit");
    }

    // Accepts the Elder's first quest, Visit the Hermit, and meets its TALK requirement.
    protected static void VisitTheHermit()
    {
        TalkTo("Elder");
        AcceptSelectedQuest();
        Press("Cancel");
        TalkTo("Hermit");
        Press("Cancel");
    }

    // Throws shurikens at enemies of that kind until that many are dead, walking over what they
    // drop, and holding Block against hits but while walking; each dead one is respawned by its
    // spawner. Throw aims at the first enemy within 5 in the scene's order, so the player stands
    // 4 from the prey, on the far side of any enemy before it.
    protected static void Hunt(int enemyID, int kills)
    {
        for (int round = 0; kills > 0 && round < 150; round++)
        {
            Host.SetButton("Block", true);
            EnemyBehaviour[] alive = UnityEngine.Object.FindObjectsOfType<EnemyBehaviour>().Where(e => e.GetRemainingHealth > 0).ToArray();
            int index = System.Array.FindIndex(alive, e => e.referenceID == enemyID);
            if (index < 0)
            {
                Wait(0.5f);
                continue;
            }
            EnemyBehaviour prey = alive[index];
            Vector3 at = prey.transform.position;
            Vector3 me = Player.transform.position;
            EnemyBehaviour before = alive.Take(index).FirstOrDefault(e => (e.transform.position - me).magnitude < 5.5f);
            if (before != null || (me - at).magnitude > 4.5f)
            {
                Vector3 side = before != null ? at - before.transform.position : me - at;
                Vector3 spot = at + side * (4f / side.magnitude);
                Host.SetButton("Block", false);
                Walk(spot.x, spot.y);
                Host.SetButton("Block", true);
            }
            Press("Throw");
            Wait(1.5f);
            if (prey.GetRemainingHealth <= 0)
            {
                kills--;
                Wait(0.2f);
                Host.SetButton("Block", false);
                foreach (Item drop in UnityEngine.Object.FindObjectsOfType<Item>().Where(i => i.name.EndsWith("(Clone)")))
                {
                    Walk(drop.transform.position.x, drop.transform.position.y);
                }
            }
        }
        Host.SetButton("Block", false);
        Assert.Equal(0, kills);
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
