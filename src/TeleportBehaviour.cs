/*
 * Sends the player to another scene when the player enters a trigger that has a level name set.
 */
using UnityEngine;
using System.Collections;

public class TeleportBehaviour : MonoBehaviour {
	
	[Tooltip("Position of player in that level")]
	public Vector3 teleportPosition;
	[Tooltip("Scene/level to load")]
	public string levelName = string.Empty;
	
	void OnTriggerEnter2D(Collider2D other) {
		if (other.GetComponent<PlayerBehaviour>() && levelName != string.Empty) {
			GameManager.instance.audioManager.PlaySound("Teleport");
			StartCoroutine(ChangeLevel());
		}
	}
	
	/// <summary>
	/// Starts a screen fade and marks a level change in progress. It waits fadeSpeed seconds of
	/// scaled time, loads the scene, then moves the GameManager's player to teleportPosition.
	/// </summary>
	private IEnumerator ChangeLevel() {
		/* fade out the screen */
		FadingManager fadingManager = GameObject.Find("Managers").GetComponent<FadingManager>();
		fadingManager.BeginFade(1, 0.8f);
		GameManager.instance.isChangingLevel = true;
		
		yield return new WaitForSeconds(fadingManager.fadeSpeed);
		
		/* loads the specified level */
		Application.LoadLevel(levelName);
		
		/* set the player's position after loading */
		GameObject player = GameManager.instance.player.gameObject;
		player.transform.position = teleportPosition;
	}
}
