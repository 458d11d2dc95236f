using UnityEngine;

// A tappable item of a screen: released on under the mouse, it tells its manager.
public class GUIItem : MonoBehaviour
{
	public GUIItemsManager _Manager;
	RaycastHit hit;

	void Update()
	{
		if(_Manager != null && Input.GetMouseButtonUp(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.collider.gameObject == gameObject)
			{
				_Manager.OnSelectedEvent(this);
			}
		}
	}
}
