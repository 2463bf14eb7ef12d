using UnityEngine;

/// <summary>
/// Fades a full-screen texture, drawn over everything in OnGUI, towards opaque (direction 1) or
/// clear (direction -1) at fadeSpeed alpha per second; it fades back in when a level has loaded.
/// </summary>
public class FadingManager : MonoBehaviour {

	[Tooltip("Alpha gained or lost per second")]
	public float fadeSpeed = 0.8f;

	private int _drawDepth = -1000;
	private float _alpha = 0f;
	private int _fadeDirection = -1;

	void OnGUI () {
		_alpha = Mathf.Clamp(_alpha + _fadeDirection * fadeSpeed * Time.deltaTime, 0f, 1f);

		GUI.color = new Color(0f, 0f, 0f, _alpha);
		GUI.depth = _drawDepth;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
	}

	public void BeginFade (int direction, float speed) {
		_fadeDirection = direction;
		fadeSpeed = speed;
	}

	void OnLevelWasLoaded (int level) {
		_fadeDirection = -1;
	}
}
