/*
 * Plays a splash animation that input can skip ahead, then loads the Menu scene once the animation
 * finishes.
 */
using UnityEngine;

public class SplashBehaviour : MonoBehaviour {

	private float _currentAnimTime = 0;
	
	// Update is called once per frame
	void Update () {
		// Multiplying by 10 scales normalized time so that 10 means one full play. The window from
		// 7 to 9 is therefore 70–90% of the way through.
		float normalizedTime = (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime) * 10;

		if (normalizedTime >= 7f && normalizedTime < 9) {
			if (Input.anyKeyDown 
				|| Input.GetAxis("Horizontal") != 0
				|| Input.GetAxis("Vertical") != 0
				|| Input.GetMouseButtonDown(0)
				|| Input.GetMouseButtonDown(1)
				|| Input.GetMouseButtonDown(2)) {
				GetComponent<Animator>().Play("Fade Animation", 0, 0.9f);
			}
		}
		
		if (normalizedTime >= 10) {
			Application.LoadLevel("Menu");
		}
	}
}
