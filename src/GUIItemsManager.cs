using UnityEngine;

public enum eGUI_ITEMS_MANAGER_STATE
{
	None = 0,
	Settled
}

// Base of a screen's script: takes the screen manager and receives the taps on the GUIItems under it.
public class GUIItemsManager : MonoBehaviour
{
	protected eGUI_ITEMS_MANAGER_STATE meState;
	protected ScreenManager _screenManager;

	public void Init()
	{
		_screenManager = GameManager.instance.sMainScreenManager;
		foreach(GUIItem item in GetComponentsInChildren<GUIItem>())
		{
			item._Manager = this;
		}
		meState = eGUI_ITEMS_MANAGER_STATE.Settled;
	}

	public virtual void OnSelectedEvent(GUIItem item)
	{
	}
}
