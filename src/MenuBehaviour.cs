/*
 * On Start, adds an InterfaceNavigator to the menu in column layout and registers each child
 * button as a selection. The LOAD button is registered only when the save file exists under
 * persistentDataPath. Otherwise it is drawn dimmed and left out, so it can never be selected.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class MenuBehaviour : MonoBehaviour {
	// Use this for initialization
	void Start () {
		this.InitializeNavigation();
	}
	private void InitializeNavigation() {
		gameObject.AddComponent<InterfaceNavigator>();
		InterfaceNavigator navigation = GetComponent<InterfaceNavigator>();
		
		navigation.SetInterfaceType(InterfaceNavigator.InterfaceType.COLUMN);
		// Every direct child must carry a MenuButton, or the buttonType lookup fails.
		foreach (RectTransform child in this.transform) {
			// Check if load is avaiable
			if (child.gameObject.GetComponent<MenuButton>().buttonType == MenuButton.ButtonTypes.LOAD) {
				// Only the file's existence is checked; its contents are not read here.
				if (File.Exists(Application.persistentDataPath + "/Vibra_CS176.dat")) {
					navigation.AddNavigationSelection(child.gameObject);
				} else {
					child.gameObject.GetComponent<Image>().color = new Color(0.2f, 0.15f, 0.1f, 1f);
					child.gameObject.GetComponentInChildren<Text>().color = Color.grey;
				}
			} else {
				navigation.AddNavigationSelection(child.gameObject);
			}
		}
		// Called after all selections are added, so it starts with the complete list.
		navigation.StartNavigation();
	}
}
