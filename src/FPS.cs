/*
 * Caps the frame rate at _NeededFPS and shows the measured rate as a cyan button, averaged over
 * each span of at least updateInterval real seconds.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
	 
	public int _NeededFPS = 50;
	public float updateInterval = 0.5f;
	
	private float lastInterval;
	private int frames= 0;
	public float fps= 0;
	
	private void Start()
	{
		Application.targetFrameRate = _NeededFPS;
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	
	private void Update()
	{
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval)
		{
			// Example: 30 frames over 0.6 seconds gives 50.
			fps = frames / (timeNow-lastInterval);
			frames = 0;
			lastInterval = timeNow;
		}
	}
	
	private void OnGUI()
	{
		GUI.depth = -1000;
		GUI.color = Color.cyan;
		GUILayout.Button(fps.ToString("0"));
	}
}
