/*
 * Removes its GameObject after a delay and then either a countdown or a gradual alpha fade.
 * Nothing runs until SetDestroyProperties sets the mode, the lifetime and the delay and turns
 * destruction on. Update then counts the delay down. After that it calls KillObject every frame,
 * which advances the countdown or one fade step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DestroyBehaviour : MonoBehaviour {
	public enum DestroyTypes {
		PARTICLEFADE,
		TEXTFADE,
		SPRITEFADE,
		UIIMAGEFADE,
		TIMER
	}
	private DestroyTypes _destroyType;

	/* If disabled, has the destroyable run - false as default */
	private bool _isDestroying = false;

	[SerializeField]
	private float _lifeTime = 5f;
	private float _killDelay = 2f;

	void Update () {
		if(_isDestroying) {
			if(_killDelay > 0f) {
				_killDelay -= Time.deltaTime;
			}
			// Once the delay hits zero it stays clamped, so KillObject runs on every later frame.
			if(_killDelay <= 0f) {
				_killDelay = 0f;
				KillObject ();
			}
		}
	}

	public void SetDestroyProperties(DestroyTypes type, float deathTime, float delayTime = 5f) {
		_destroyType = type;
		_lifeTime = deathTime;
		_killDelay = delayTime;
		_isDestroying = true;
	}

	void KillObject() {
		switch (_destroyType) {
			case DestroyTypes.PARTICLEFADE:
				Fade ("particle");
				
				break;
			case DestroyTypes.TEXTFADE:
				Fade ("text");
				break;
			case DestroyTypes.SPRITEFADE:
				Fade ("sprite");
				break;
			case DestroyTypes.UIIMAGEFADE:
				Fade ("uiImage");
				break;
			case DestroyTypes.TIMER:
				// The countdown starts only after the delay, so the object lives about delay plus
				// lifeTime.
				if(_lifeTime > 0) {
					_lifeTime -= Time.deltaTime;
				}
				else {
					Destroy (this.gameObject);
				}
				break;
			default:
				break;
		}
	}

	void Fade(string componentName) {
		Color color = new Color ();
		switch (componentName) {
		case "text":
			color = GetComponent<Text> ().color;
			break;
		case "particle":
			color = GetComponent<ParticleSystem> ().startColor;
			break;
		case "sprite":
			color = GetComponent<SpriteRenderer> ().color;
			break;
		case "uiImage":
				color = GetComponent<Image> ().color;
			break;
		default:
			break;
		}
		float alpha = color.a;
		// For example, with lifeTime 2 and alpha 1, alpha falls 0.5 per second and the object is
		// destroyed after about 2 seconds.
		float decay = 1f / _lifeTime; // Decay the alpha with respect to lifeTime
		alpha -= decay * Time.deltaTime;
		color.a = alpha;
		// Color is a struct, so the changed copy must be written back.
		switch (componentName) {
		case "text":
			GetComponent<Text>().color = color;
			break;
		case "particle":
			GetComponent<ParticleSystem> ().startColor = color;
			break;
		case "sprite":
			GetComponent<SpriteRenderer> ().color = color;
			break;
		case "uiImage":
			GetComponent<Image> ().color = color;
			break;
		default:
			break;
		}
		
		if(alpha <= 0) {
			Destroy(this.gameObject);
		}
	}
}
