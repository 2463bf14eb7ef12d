/*
 * Checks the splash screen, the main menu's navigation, the start of a new game, the credits and
 * quitting. Scenes are loaded by name, and results are read from Application.loadedLevel and the
 * selection outline.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    // The menu button that carries the selection outline.
    static string Selected()
    {
        foreach (MenuButton button in GameObject.Find("Menu").GetComponentsInChildren<MenuButton>())
        {
            if (button.GetComponent<Outline>().enabled)
            {
                return button.name;
            }
        }
        return null;
    }

    [Fact]
    public void SplashSkipsToTheMenuOnlyLateInItsFade()
    {
        Load("SplashScreen");
        Wait(1f);
        // A press one second in is ignored: at 2.2 seconds scene 0 is still loaded. A second press
        // then reaches scene 2 within 0.3 seconds.
        Press("Submit");
        Wait(1.2f);
        Assert.Equal(0, Application.loadedLevel);

        Press("Submit");
        Wait(0.3f);
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void MenuNavigationLeavesOutLoadWithoutASave()
    {
        Load("Menu");
        Wait(0.1f);
        Assert.Equal("PLAY", Selected());
        Assert.Equal(Color.grey, GameObject.Find("LOAD").GetComponentInChildren<Text>().color);

        // Vertical -1 moves down the list. From PLAY it skips the greyed LOAD and lands on
        // CREDITS. Two steps up from CREDITS wrap past PLAY to QUIT.
        Step("Vertical", -1);
        Assert.Equal("CREDITS", Selected());
        Step("Vertical", 1);
        Step("Vertical", 1);
        Assert.Equal("QUIT", Selected());
    }

    [Fact]
    public void PlayStartsANewGameInWorld00()
    {
        NewGame();

        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Game.isNewGame);
        Assert.Equal(5, GameObject.Find("Lives_Panel").transform.childCount);
        Assert.Equal(new[] { 3, 2, 1 }, Game.npcManager.npcList[1].GetAvailableQuestList);
        Assert.Equal(new[] { 5 }, Game.npcManager.npcList[2].GetAvailableQuestList);
    }

    // CREDITS on the Menu; the win's way to the credits is played in QuestTests.
    static void OpenCredits()
    {
        Load("Menu");
        Wait(0.1f);
        Step("Vertical", -1);
        Press("Submit");
    }

    [Fact]
    public void CreditsScrollBackToTheSplashScreenAndAnyKeySkipsThem()
    {
        OpenCredits();
        Wait(6f);
        Assert.Equal("Game Design\nQuests and Story\nThe design team\nProgramming\nGameplay\nThe programming team\n(c) The developers\n", Texts("Canvas"));
        Assert.Equal(2, GameObject.Find("Canvas").GetComponentsInChildren<Image>().Length);
        Wait(16f);
        Assert.Equal(0, Application.loadedLevel);

        OpenCredits();
        // Cancel skips the scroll: five seconds on, GUI.color alpha is above 0.7, and by six
        // seconds scene 0 is loaded.
        Press("Cancel");
        Wait(5f);
        Assert.True(GUI.color.a > 0.7f);
        Wait(1f);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Load("Menu");
        Wait(0.1f);
        // One step up from PLAY wraps to QUIT.
        Step("Vertical", 1);
        Press("Submit");
        Assert.True(Host.QuitRequested);
    }
}
