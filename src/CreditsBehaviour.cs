/*
 * Moves a UI credit item upward each physics step and, the first time it passes a set height,
 * configures the DestroyBehaviour added in Start with a fade type chosen by whether the item
 * carries Text or Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsBehaviour : MonoBehaviour
{
	private float destroyPosition;		//Position at which creadit item will be destroyed
	private bool _activateDestroy;		//Confirms whether credit item has started fade out
	private float _scrollSpeed = 1f;	//Value at which item will scroll	

	#region MonoBehaviour Methods
	private void Start ()
	{
		gameObject.AddComponent<DestroyBehaviour> ();
	}

	private void FixedUpdate ()
	{
		Scroll ();
	}
	#endregion

	#region Private Methods
	private void Scroll ()
	{
		RectTransform rt = GetComponent<RectTransform> ();
		float yPosition = rt.anchoredPosition.y;

		// Inside FixedUpdate, Time.deltaTime gives the fixed step, so at speed 1 and a 0.02 s step
		// the item rises 0.02 units per call.
		yPosition += _scrollSpeed * Time.deltaTime;

		rt.anchoredPosition = new Vector2 (rt.anchoredPosition.x, yPosition);

		//Check current position of credit item
		Vector2 creditPos = GetComponent<RectTransform> ().anchoredPosition;

		// destroyPosition stays 0 until SetDestroyPosition is called, and the flag keeps the fade
		// from being set more than once.
		if (creditPos.y > destroyPosition && !_activateDestroy) {
			if (GetComponent<Text> ()) {
				GetComponent<DestroyBehaviour> ().SetDestroyProperties (DestroyBehaviour.DestroyTypes.TEXTFADE, 0.5f, 0f);
			}
			else if (GetComponent<Image> ()) {
				GetComponent<DestroyBehaviour> ().SetDestroyProperties (DestroyBehaviour.DestroyTypes.UIIMAGEFADE, 0.5f, 0f);
			}

			_activateDestroy = true;
		}
	}
	#endregion

	#region Public Methods
	public void SetDestroyPosition (float yPosition) {
		destroyPosition = yPosition;
	}

	public void StopMovement () {
		_scrollSpeed = 0f;
	}
	#endregion

	#region Properties
	public float ScrollSpeed {
		get {
			return _scrollSpeed;
		}
		set {
			_scrollSpeed = value;
		}
	}
	#endregion
}
