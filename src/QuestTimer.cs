/// <summary>
/// Counts down a quest time limit that is given in minutes and shown as text on the UI tracker,
/// stopping at zero.
/// </summary>
public class QuestTimer : Quest {

	private int _minutes;
	private int _seconds;
	private float _currentTime;
	
	private bool _timerActivated = true;
	
	/// <summary>
	/// checkAmount is in minutes: for example, 2 gives 120 seconds, which become both the current
	/// time and the completion amount.
	/// </summary>
	public QuestTimer(int checkAmount) {
		_minutes = checkAmount;
		_seconds = _minutes * 60;
		_currentTime = _seconds;
		
		_completionAmount = (int)_currentTime;
		_completionMax = 0;
		
		requirementStart = RequirementTypes.TIMER;
		requirementType = requirementStart;
	}
	
	public void CountdownTimer(float time) {
		if (_timerActivated) {
			_currentTime -= time;
			
			string currentTime = ConvertTime(_currentTime);
			GameManager.instance.uiManager.UpdateTracker(currentTime, false, GetTracker());
			
			// The tracker has already been updated, so a negative time reaches ConvertTime and
			// shows "Failed" before the time is clamped to zero.
			if (_currentTime < 0) {
				_currentTime = 0;
				DeactivateTimer();
			}
			
			CheckRequirement((int)_currentTime);
		}
	}
	
	public void DeactivateTimer() {
		_timerActivated = false;
	}
	
	/// <summary>
	/// This overwrites _minutes and _seconds. For example, 65.7 gives 1 minute and 5 seconds,
	/// padded to "1:05".
	/// </summary>
	public string ConvertTime(float time) {
		string timer = null;
		
		_seconds = (int)(time % 60f);
		_minutes = (int)(time / 60f);
		
		if (_seconds < 10) {
			timer = _minutes + ":0" + _seconds;
		} else {
			timer = _minutes + ":" + _seconds;
		}
		
		if (time <= 0) {
			timer = "Failed";
		}
		
		return timer;
	}
	
	public float GetTimer {
		get {
			return _currentTime;
		}
	}
}
