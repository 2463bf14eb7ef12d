/*
 * Removing a panel drops it from UIManager's navigation panels, if listed.
 */
using UnityEngine;

public class InterfacePanel : MonoBehaviour {

	public virtual void RemovePanel()
	{

		if (GameManager.instance.uiManager.NavigationPanels.Contains (gameObject)) {
		
			GameManager.instance.uiManager.NavigationPanels.Remove (gameObject);
		
		}

	}

}
