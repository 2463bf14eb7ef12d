/*
 * On each enable, ensures that UserInterface, Managers and Player objects exist, in that order.
 * Each is looked up by name. If it is missing, it is instantiated from Resources, renamed and kept
 * across scene loads, so a later scene finds it instead of making a copy.
 */
using UnityEngine;

public class ObjectExistBehaviour : MonoBehaviour {

	public void OnEnable () {
		FindUI();
		FindManager();
		FindPlayer();
	}
/* Private Methods */	
	private static void FindManager() {
		GameObject manager = GameObject.Find("Managers");
		if( !manager ) {
			manager = Instantiate(Resources.Load("ObjectPersistance/Managers")) as GameObject;
			// Instantiate appends "(Clone)" to the name, so renaming lets
			// GameObject.Find("Managers") match on later scenes.
			manager.name = "Managers";
			DontDestroyOnLoad(manager);
		}
	}
	private static void FindUI() {
		GameObject ui = GameObject.Find("UserInterface");
		if( !ui ) {
			ui = Instantiate(Resources.Load("ObjectPersistance/UserInterface")) as GameObject;
			ui.name = "UserInterface";
			DontDestroyOnLoad(ui);
		}
	}
	
	private static void FindPlayer() {
		GameObject player = GameObject.Find("Player");
		if( !player ) {
			player = Instantiate(Resources.Load("ObjectPersistance/Player")) as GameObject;
			player.name = "Player";
			DontDestroyOnLoad(player);
		}
	}

}
