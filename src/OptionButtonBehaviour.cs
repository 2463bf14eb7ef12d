/*
 * Button that opens an NPC's special option panel. SetType stores the option. Use closes the
 * current NPC's dialogue, then instantiates the upgrade panel prefab under the UI canvas, adds
 * UpgradeBehaviour and InterfaceUpgrade, and hands the panel to uiManager. It also turns interface
 * mode back on, writes the title and registers the panel for navigation.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionButtonBehaviour : MonoBehaviour {
	private NPCBehaviour.NPCOptions _optionType = NPCBehaviour.NPCOptions.NONE;
	private GameObject _currentPanel;
	private string _panelName;
	
	public void Use () {
		// The dialogue is closed before the panel opens, so the option panel keeps interface mode on.
		GameManager.instance.uiManager.npcCurrent.GetComponent<NPCBehaviour>().ActivateDialogue(false);
		
		ActivateOption(true, _optionType);

	}
	
	public void SetType(NPCBehaviour.NPCOptions type) {
		_optionType = type;
	}
	
	private void ActivateOption (bool activate = true, NPCBehaviour.NPCOptions type = NPCBehaviour.NPCOptions.STORE) {
		if (activate) {
			// At most one panel per button: while _currentPanel exists, activating again does
			// nothing.
			if (!_currentPanel) {
				GameObject panel = null;
				// STORE and UPGRADE load the same prefab and differ only in the title; NONE
				// matches no case and sets no title.
				switch(type) {
					case NPCBehaviour.NPCOptions.STORE :
						panel = Resources.Load<GameObject>("UpgradeInterface/NPCUpgrade_Panel");
						_panelName = "General Store";
						break;
					case NPCBehaviour.NPCOptions.UPGRADE :
						panel = Resources.Load<GameObject>("UpgradeInterface/NPCUpgrade_Panel");
						_panelName = "Reinforce Equipment";
						break;
					default:
						break;
				}
				
				GameObject newPanel = Instantiate( panel );
				// worldPositionStays false keeps the prefab's own layout relative to the canvas.
				newPanel.transform.SetParent(GameManager.instance.uiManager.GetCanvas.transform, false);
				
				_currentPanel = newPanel;
				_currentPanel.AddComponent<UpgradeBehaviour>();
				_currentPanel.AddComponent<InterfaceUpgrade>();
				
				GameManager.instance.uiManager.SetNPCOptionsPanel = _currentPanel;
				// Needed because the ActivateDialogue(false) call in Use has just turned interface
				// mode off.
				GameManager.instance.uiManager.isInterfaceMode = true;
				
				this.UpdatePanelInformation();
				GameManager.instance.uiManager.NavigationPanels.Add(newPanel);
			}
		} else {
			// Destroying and clearing the reference lets a later activation build a new panel.
			Destroy(_currentPanel);
			_currentPanel = null;
		}
	}
	private void UpdatePanelInformation () {
		// Only a direct child named exactly "Upgrade Option Text" receives the title.
		foreach( RectTransform child in _currentPanel.transform) {
			switch (child.gameObject.name) {
				case "Upgrade Option Text":
					child.gameObject.GetComponent<Text>().text = _panelName;
					break;
				default:
					break;
			}
		}
	}
}
