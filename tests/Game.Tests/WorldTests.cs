/*
 * Plays through saving, loading, deleting saves, pausing, teleporting, laying World01's tiles and
 * fading the console and music. Each test reads the loaded scene index (1 for the home world, 2
 * the Menu, 4 World01), the save folder's files and UI state. The static helpers below chain input
 * presses and waits so the tests share the same routes to the save point, the menu and death.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : GameTest
{
    // Submit at the save point, then the second the save takes.
    static void SaveAtTheSavePoint()
    {
        WalkTo(0, -3);
        Press("Submit");
        Wait(1.1f);
    }

    // Cancel pauses; the pause menu's second button returns to the Menu.
    static void ReturnToMenu()
    {
        Press("Cancel");
        Step("Horizontal", 1);
        Press("Submit");
        Wait(0.1f);
    }

    // Walks into the slime, and away once hit, until its hit box has taken every heart.
    static void LetTheSlimeKillThePlayer()
    {
        // The first child of the melee spawner is the slime the player chases.
        Transform slime = GameObject.Find("Melee Spawner").transform.GetChild(0);
        // The player takes at most ten hits, and the loop stops early once Player.Dead is set.
        for (int tries = 0; tries < 10 && !Player.Dead; tries++)
        {
            int health = Player.CurrentHealth;
            // The player steers toward the slime's x for up to 600 frames, until a change in
            // health shows a hit landed.
            for (int frame = 0; frame < 600 && Player.CurrentHealth == health; frame++)
            {
                Host.SetAxis("Horizontal", System.Math.Sign(slime.position.x - Player.transform.position.x));
                Host.Frame();
            }
            // Backing off for two seconds keeps each hit separate from the next.
            Host.SetAxis("Horizontal", -1);
            Wait(2f);
        }
        Host.SetAxis("Horizontal", 0);
    }

    [Fact]
    public void LoadContinuesWhereTheGameWasSaved()
    {
        NewGame();
        VisitTheHermit();
        // Submitting at (3, -3) adds one of item 30, which the load must restore.
        WalkTo(3, -3);
        Press("Submit");
        SaveAtTheSavePoint();
        Vector3 saved = Player.transform.position;
        ReturnToMenu();

        // One step down on the menu selects the load entry.
        Step("Vertical", -1);
        Press("Submit");
        Wait(0.1f);

        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(saved, Player.transform.position);
        Assert.Equal(1, Player.inventory.itemsList[30]);
        Assert.Equal("Visit the Hermit\nTalk to the Hermit\n[Completed]\n", Texts("QuestTracker_Panel"));
        // The restored console has logged lines, so its background is visible.
        Assert.True(GameObject.Find("Console").GetComponent<Image>().color.a > 0);
    }

    [Fact]
    public void SubmitAtTheSavePointPausesAndWritesTheSave()
    {
        NewGame();
        WalkTo(0, -3);
        Press("Submit");

        // The save pauses time while its feedback panel shows. Both files exist at once, and after
        // 1.1 seconds time resumes and the panel is gone.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("SaveFeedback_Panel(Clone)"));
        Assert.True(File.Exists(Path.Combine(saveFolder, "Vibra_CS176.dat")));
        Assert.True(File.Exists(Path.Combine(saveFolder, "SavedQuests.xml")));
        Wait(1.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("SaveFeedback_Panel(Clone)"));
        Assert.Equal("Saving Game...\nGame Saved!!\n", Texts("Console"));
    }

    [Fact]
    public void DeleteRemovesBothSaveFiles()
    {
        NewGame();
        SaveAtTheSavePoint();

        Game.Delete();

        // Deleting leaves the save folder empty, and the menu then greys the LOAD text.
        Assert.Empty(Directory.GetFiles(saveFolder));
        ReturnToMenu();
        Assert.Equal(Color.grey, GameObject.Find("LOAD").GetComponentInChildren<Text>().color);
    }

    [Fact]
    public void PauseStopsTimeAndMusicUntilResumedOrLeftForTheMenu()
    {
        NewGame();
        AudioSource music = Camera.main.GetComponent<AudioSource>();
        Press("Cancel");
        Assert.Equal(0, Time.timeScale);
        Assert.False(music.isPlaying);
        Assert.Equal("Resume\nReturn to Menu\n", Texts("Pause_Panel(Clone)"));

        Press("Submit");
        Assert.Equal(1, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.Null(GameObject.Find("Pause_Panel(Clone)"));

        ReturnToMenu();
        // Leaving for the menu restores the time scale and removes the Player.
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("Player"));
    }

    [Fact]
    public void TeleportFadesToWorld01AndBackReDetectsWorld00()
    {
        NewGame();
        WalkTo(-6, 2.5f);
        Assert.Equal(1, Application.loadedLevel);
        // The fade starts at once. A second later World01 is loaded with the player at (-2, 0, 0),
        // and a second after that the fade is clear.
        Assert.True(GUI.color.a > 0);
        Wait(1f);
        Assert.Equal(4, Application.loadedLevel);
        Assert.Equal(new Vector3(-2, 0, 0), Player.transform.position);
        Wait(1f);
        Assert.Equal(0, GUI.color.a);

        WalkTo(2.5f, 0);
        Wait(1f);
        Assert.Equal(1, Application.loadedLevel);
        // Back home, the game finds the new Map and Elder again, with the Elder at npcList[1]
        // still offering 3, 2 and 1.
        Assert.True(Game.currentMap == GameObject.Find("Map"));
        NPCBehaviour elder = GameObject.Find("Elder").GetComponent<NPCBehaviour>();
        Assert.True(Game.npcManager.npcList[1] == elder);
        Assert.Equal(new[] { 3, 2, 1 }, elder.GetAvailableQuestList);
        // Cancel pauses, which stops the music.
        Press("Cancel");
        Assert.False(Camera.main.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void World01LaysItsTilesAndSetsItsMapBounds()
    {
        Load("World01");
        Wait(0.1f);

        GameObject tiles = GameObject.Find("Parent_EnvironmentTiles");
        // The 100 tiles form a 10 by 10 grid from -2.88 to 2.88, so they are 0.64 apart (5.76 /
        // 9). The borders sit at the outer tile edge: 2.88 + 0.32 = 3.2.
        Assert.Equal(100, tiles.transform.childCount);
        Assert.True(new Vector3(-2.88f, -2.88f, 0) == tiles.transform.GetChild(0).position);
        Assert.True(new Vector3(2.88f, 2.88f, 0) == tiles.transform.GetChild(99).position);
        Assert.Equal(3.2f, tiles.GetComponent<MapSettings>().rightBorder, 3);
        Assert.Equal(3.2f, tiles.GetComponent<MapSettings>().topBorder, 3);
    }

    [Fact]
    public void ConsoleLinesFadeWithTheConsoleAndTheMusicFadesOnDeath()
    {
        NewGame();
        SaveAtTheSavePoint();
        GameObject console = GameObject.Find("Console");
        // 5.5 seconds after saving, the console text is part faded. By 6.5 seconds its lines are
        // removed, and the background fades last, clear by 9.5.
        Wait(5.5f);
        Assert.InRange(console.GetComponentInChildren<Text>().color.a, 0.1f, 0.9f);
        Wait(1f);
        Assert.Equal(0, console.transform.childCount);
        Assert.True(console.GetComponent<Image>().color.a > 0);
        Wait(3f);
        Assert.Equal(0, console.GetComponent<Image>().color.a);

        AudioSource music = Camera.main.GetComponent<AudioSource>();
        LetTheSlimeKillThePlayer();
        Assert.True(Player.Dead);
        float volume = music.volume;
        Wait(1f);
        // After death, a second lowers the music by at least 0.05 but keeps it at or above 0.5.
        Assert.InRange(music.volume, 0.5f, volume - 0.05f);
    }
}
