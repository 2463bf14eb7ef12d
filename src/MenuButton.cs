/*
 * Use runs the action for this button's buttonType. The PLAY and LOAD flags are written to the
 * Managers prefab loaded from Resources, not to GameManager.instance. They therefore reach any
 * Managers copy instantiated from that prefab later, such as the one ObjectExistBehaviour creates.
 * The pause-menu types unpause first, and RETURNTOMENU goes to the credits instead of the menu
 * once the game is won.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {
	public enum ButtonTypes
	{
		PLAY,
		LOAD,
		CREDITS,
		QUIT,
		RETURNTOMENU,
		RETURNTOGAME,
	}
	public ButtonTypes buttonType;
	
	public void Use() {
		// Manager
		GameObject gmanager = Resources.Load("ObjectPersistance/Managers") as GameObject;
		GameManager gmanagerSettings = gmanager.GetComponent<GameManager>();
		
		switch (buttonType) {
			case ButtonTypes.PLAY :
				// Play game
				gmanagerSettings.isNewGame = true;
				GameManager.instance.StartNewGame();
				break;
			case ButtonTypes.LOAD :
				// Can change level
				gmanagerSettings.isNewGame = false;
				gmanagerSettings.isChangingLevel = true;
				// The scene to load comes from GameManager.instance.GetLevelToLoad rather than a
				// fixed name.
				Application.LoadLevel(GameManager.instance.GetLevelToLoad());
				break;
			case ButtonTypes.CREDITS :
				// Credits
				Application.LoadLevel("CreditsScreen");
				break;
			case ButtonTypes.QUIT :
				// Quit application
				Application.Quit();
				break;
			case ButtonTypes.RETURNTOMENU :
				// Unpauses before leaving the scene. LoadCredits is called with 1 when GameWin is
				// set.
				GameManager.instance.PauseGame(false);
				if (GameManager.instance.GameWin) {
					GameManager.instance.LoadCredits(1);
				} else {
					GameManager.instance.ReturnToMenu();
				}
				break;
			case ButtonTypes.RETURNTOGAME :
				GameManager.instance.PauseGame(false);
				break;
			default :
				break;
		}
	}
}
