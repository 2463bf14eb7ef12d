/*
 * A save point that saves the game when the player presses Submit inside its trigger. When the
 * player enters, a prompt and a particle effect are shown. Update acts only while the game is
 * unpaused and the player is in range. In state NONE it waits for input, and StartSave pauses
 * time, saves and moves to ACTIVATED. Saving then counts down a delay, restores time, removes the
 * feedback panel and returns to NONE.
 */
using UnityEngine;

public class SavePointBehaviour : MonoBehaviour {
	
	public enum ActivationStates {SAVING, ACTIVATED, NONE};
	
	private ParticleSystem _activationParticle;
	private GameObject _saveFeedback;
	private bool _isWithinRange = false;
	private float _saveDelay = 1;
	private ActivationStates _status = ActivationStates.NONE;
	
	// Component Functions
	void Start () {
		_status = ActivationStates.NONE;
		_activationParticle = GetComponentInChildren<ParticleSystem>();
	}
	
	void Update () {
		if (!GameManager.instance.IsPaused && _isWithinRange) {
			CheckActivationStatus();
		}
	}
	
	void OnTriggerEnter2D(Collider2D col) {
		if (col.gameObject.GetComponent<PlayerBehaviour>()) {				
			// Show Information UI
			GameManager.instance.uiManager.ShowInteractionPopUp(true, "Interact - Dream Catcher");			
			
			_isWithinRange = true;
			_activationParticle.Play();
		}
	}
	
	void OnTriggerExit2D(Collider2D col) {
		if (col.gameObject.GetComponent<PlayerBehaviour>()) {
			// Hiding UI
			GameManager.instance.uiManager.ShowInteractionPopUp(false, "Interact");
			
			_isWithinRange = false;
			// Leaving the trigger resets the state, so the next visit waits for input again.
			_status = ActivationStates.NONE;
			_activationParticle.Stop();
		}
	}
	
	// Utility Functions
	private void CheckActivationStatus() {
		switch (_status) {
			case ActivationStates.NONE:
				CheckActivationInput();
				break;
				
			case ActivationStates.ACTIVATED:
				Saving();
				break;
		}
	}
	
	private void CheckActivationInput() {
		// Pressed key to activate
		if (Input.GetButtonDown("Submit")) {
			StartSave();
		}
	}
	
	private void StartSave() {
		GameObject feedbackPanel = Resources.Load("General UserInterface/SaveFeedback_Panel") as GameObject;
		_saveFeedback = Instantiate(feedbackPanel);
		_saveFeedback.transform.SetParent(GameManager.instance.uiManager.GetCanvas.transform, false);
		
		// Pause the game
		Time.timeScale = 0;
		
		GameManager.instance.Save();
		GameManager.instance.isNewGame = false;
		
		GameManager.instance.uiManager.UIConsole("Saving Game...", Color.yellow, FontStyle.BoldAndItalic);
		_status = ActivationStates.ACTIVATED;
	}
	
	private void Saving() {
		// Unscaled time keeps counting while timeScale is 0, whereas Time.deltaTime would stay at
		// zero and the delay would never end.
		_saveDelay -= Time.unscaledDeltaTime;
		
		if (_saveDelay <= 0) {
			_status = ActivationStates.NONE;
	
			GameManager.instance.uiManager.UIConsole("Game Saved!!", Color.green, FontStyle.BoldAndItalic);

			Time.timeScale = 1;
			Destroy(_saveFeedback);
			_saveFeedback = null;
			// The first save waits 1 second. This reset makes every later save wait 2 seconds.
			_saveDelay = 2;
		}
	}
}
