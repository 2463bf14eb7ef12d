using UnityEngine;

public class InterfaceConsole : MonoBehaviour {

	[Tooltip("Delay till fading begins")]
	public float fadeDelay;

	[Tooltip("Duration of fading")]
	public float fadeDuration;

	float _fadeSpeed;

	bool _isFading;

	Color _startColor;

	Color _fadeColor;

	// Awake, not Start: a console line written in the frame the interface is created (the
	// "loaded" message of a continued game) must find the starting colour already read.
	void Awake ()
	{
		_startColor = GetComponent<UnityEngine.UI.Image> ().color;
		_fadeColor = _startColor;

		// Alpha lost per second: alpha 0.8 over fadeDuration 2 gives 0.4 per second.
		_fadeSpeed = _startColor.a / fadeDuration;
	}
	
	void Update ()
	{

		CheckChildCount ();

		if(_isFading)
		{
		
			// fadeDelay is consumed and not reset by ShowConsole, so only the first fade waits for
			// it.
			fadeDelay -= Time.deltaTime;

			if (fadeDelay <= 0) 
			{
				Fade ();
			}
		
		}
		
	}

	public void ShowConsole()
	{
		GetComponent<UnityEngine.UI.Image> ().color = _startColor;
		_fadeColor = _startColor;
		_isFading = false;

	}

	void StartFade()
	{
	
		_isFading = true;
	
	}

	void CheckChildCount()
	{

		// A fade starts only once all child messages are gone and the panel is still visible.
		if (transform.childCount == 0 && _fadeColor.a > 0) 
		{
			StartFade ();
		}
	
	}

	void Fade ()
	{
		float colorA = _fadeColor.a;
		colorA -= _fadeSpeed * Time.deltaTime;

		if (colorA <= 0) {
			colorA = 0;
			_isFading = false;
		}

		_fadeColor.a = colorA;

		GetComponent<UnityEngine.UI.Image> ().color = _fadeColor;
	}

	public bool GetFadeStatus {
		get {
			return _isFading;
		}
	}
}
