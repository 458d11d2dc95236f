using UnityEngine;

public class ScreenAdjust : MonoBehaviour {
	
	// main camera and all other cameras c.g. background camera, fx camera etc
	public Camera[] _CameraArray;
	
	// all the objects needed to be placed acc to their global position in height, c.g. navigation button
	public GameObject[] _GameObjectArrayUp;
	
	// similarly for center and down array objects, c.g. lava
	public GameObject[] _GameObjectArrayCenter;
	public GameObject[] _GameObjectArrayDown;
	
	//array of objects having local y-scale in center
	public GameObject[] _GameObjectScaleCenter;
	
	// array of objects having there local y-scale and uv tile in accordance with orthographical change
	public GameObject[] _GameObjectScaleYAndSetTile;
	
	private float RefYUpperBoundary = 7.0f;
	private float RefYLowerBoundary = 7.0f;
	
	private float mfOriginalScreenRatio = 0.75f;
	private float mfMultiplier = 1.0f;
	// Use this for initialization
	void Start () {
		_CameraArray[1] = Camera.main;
		RefYUpperBoundary = Camera.main.orthographicSize;
		RefYLowerBoundary = -1 * RefYUpperBoundary;
		float ScreenCurrentRatio = (float)Screen.width / Screen.height;
		mfMultiplier = ScreenCurrentRatio / mfOriginalScreenRatio;
		for (int pointer=0; pointer < _CameraArray.Length; pointer ++)
		{
			_CameraArray[pointer].orthographicSize /= mfMultiplier;
		}
		for (int pointer=0; pointer < _GameObjectArrayUp.Length; pointer ++)
		{
			Vector3 vPosition = _GameObjectArrayUp[pointer].transform.localPosition;
			float height = RefYUpperBoundary - vPosition.y;
			float newRefBoundary = (RefYUpperBoundary / mfMultiplier);
			vPosition.y = newRefBoundary - height;
			_GameObjectArrayUp[pointer].transform.localPosition = vPosition;
		}
		for (int pointer=0; pointer < _GameObjectArrayDown.Length; pointer ++)
		{
			Vector3 vPosition = _GameObjectArrayDown[pointer].transform.localPosition;
			float height = vPosition.y - RefYLowerBoundary;
			float newRefBoundary = (RefYLowerBoundary / mfMultiplier);
			vPosition.y = newRefBoundary + height;
			_GameObjectArrayDown[pointer].transform.localPosition = vPosition;
		}
		for (int pointer=0; pointer < _GameObjectArrayCenter.Length; pointer ++)
		{
			Vector3 vPosition = _GameObjectArrayCenter[pointer].transform.localPosition;
			vPosition.y = vPosition.y / mfMultiplier;
			_GameObjectArrayCenter[pointer].transform.localPosition = vPosition;
		}
		for (int pointer=0; pointer < _GameObjectScaleCenter.Length; pointer ++)
		{
			_GameObjectScaleCenter[pointer].transform.localScale /= mfMultiplier;
		}
		for (int pointer=0; pointer < _GameObjectScaleYAndSetTile.Length; pointer ++)
		{
			Vector3 vScale = _GameObjectScaleYAndSetTile[pointer].transform.localScale;
			vScale.y /= mfMultiplier;
			_GameObjectScaleYAndSetTile[pointer].transform.localScale = vScale;
			Vector2 vTile = _GameObjectScaleYAndSetTile[pointer].renderer.material.mainTextureScale;
			vTile.y /= mfMultiplier;
			_GameObjectScaleYAndSetTile[pointer].renderer.material.mainTextureScale = vTile;
		}
	}
}
