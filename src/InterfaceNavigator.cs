/*
 * Moves a highlight over a list of registered UI objects with the stick or arrow keys, one step
 * per press, and sends Submit to the button component the selected object carries. The highlight
 * is each object's Outline, switched off on the old selection and on for the new one. ROW layouts
 * step with the horizontal axis, COLUMN layouts with the vertical one, and the index wraps at both
 * ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class InterfaceNavigator : MonoBehaviour {

	public enum InterfaceType
	{
		ROW, // ✪  ✪   ✪
		COLUMN // ✪      ✪
				//✪        ✪
	}

	public InterfaceType interfaceType = InterfaceType.COLUMN;

	int _navSelection;
	bool _isNavigating;
	List<GameObject> _navigationSelections = new List<GameObject>();
	bool _enableNavigation = true;

	void Update ()
	{
		
		CheckNavigation ();

	}

	public virtual void Navigate()
	{

		// Reads the old selection before the index moves, so its outline can be turned off.
		if (_navigationSelections.Count > 0) {

			GameObject currentObj = _navigationSelections [_navSelection];
			GameObject newObj = null;

			switch (interfaceType) 
			{

			case InterfaceType.ROW:
									
				NavigateRow ();
				newObj = _navigationSelections [_navSelection];

				break;
							
			case InterfaceType.COLUMN:
			
				NavigateColumn();
				newObj = _navigationSelections [_navSelection];

				break;
							
			default:
				break;

			}

			// Input on the other axis leaves the index unchanged; the same object is switched off
			// and back on, so it stays highlighted.
			NavigateInterface (currentObj, newObj);
	
		}

	}

	public void NavigateInterface(GameObject previousObj, GameObject newObj, bool isHighLight = false)
	{

		previousObj.GetComponent<UnityEngine.UI.Outline> ().enabled = false;
		newObj.GetComponent<UnityEngine.UI.Outline> ().enabled = true;

	}

	public void CheckNavigation()
	{
	
		if (Input.GetAxisRaw ("Vertical") != 0 || Input.GetAxisRaw ("Horizontal") != 0) {
		
			// Latch: a held direction counts once until both axes return to 0.
			if (!_isNavigating && _enableNavigation) {
			
				Navigate ();
				_isNavigating = true;
			}
		
		} else {
			_isNavigating = false;
		}

		if (Input.GetButtonDown ("Submit")) 
		{
			GameManager.instance.audioManager.PlaySound("ButtonSelect");

			if (_navigationSelections.Count > 0) {
				
				Use (_navigationSelections [_navSelection]);
				
			}
		}

	}

	void Use(GameObject obj)
	{

		// Only the first of these components found is used, in this order.
		if (obj.GetComponent<OptionButtonBehaviour> ()) 
		{
		
			obj.GetComponent<OptionButtonBehaviour> ().Use ();
		
		} else if (obj.GetComponent<QuestButtonBehaviour> ()) 
		{
		
			obj.GetComponent<QuestButtonBehaviour> ().Use ();

		} else if (obj.GetComponent<MenuButton> ()) {
		
			obj.GetComponent<MenuButton> ().Use ();

		}

	}

	public void SetInterfaceType(InterfaceType type)
	{

		this.interfaceType = type;

	}

	public void AddNavigationSelection(GameObject obj)
	{

		_navigationSelections.Add (obj);

	}

	void NavigateRow()
	{

		float navigation = Input.GetAxisRaw ("Horizontal");

		if (navigation != 0) {

			if (navigation < 0)
			{
				_navSelection --;
			}
			else if (navigation > 0)
			{
				_navSelection ++;
			}

			GameManager.instance.audioManager.PlaySound ("MenuNavigate");

		}

		CheckSelectionBoundaries ();
	
	}

	void NavigateColumn()
	{

		float navigation = Input.GetAxisRaw ("Vertical");

		if (navigation != 0) {

			if (navigation < 0)
			{
				// In a column, down (negative axis) moves to the next entry.
				_navSelection ++;
			}
			else if (navigation > 0)
			{
				_navSelection --;
			}

			GameManager.instance.audioManager.PlaySound ("MenuNavigate");

		}

		CheckSelectionBoundaries ();
	
	}

	void CheckSelectionBoundaries()
	{

		if (_navSelection < 0)
		{
			// Example with 3 entries: stepping past index 2 gives 3, which wraps to 0; stepping
			// below 0 wraps to 2.
			_navSelection = _navigationSelections.Count - 1;
		}
		else if (_navSelection > _navigationSelections.Count - 1)
		{
			_navSelection = 0;
		}

	}

	public void StartNavigation ()
	{

		if (_navigationSelections.Count > 0) 
		{
			// With no axis held, Navigate leaves the index alone and only highlights the current
			// entry.
			Navigate ();
		}
	
	}

	public void SetNavigationAbility(bool setActive)
	{

		_enableNavigation = setActive;
	
	}

	public void ResetNavigator()
	{
	
		_navigationSelections.Clear ();
		_navSelection = 0;
	
		_enableNavigation = true;
	}
		
}
