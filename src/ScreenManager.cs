using UnityEngine;

// Holds the screens as children; LoadScreen turns the one named on and the others off.
public class ScreenManager : MonoBehaviour
{
	public void LoadScreen(string screenName)
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(transform.GetChild(i).name == screenName);
		}
	}
}
