/*
 * Fades an object in over three seconds each time it is enabled. Non-sprite objects also drift
 * upward, or forward for text, which is also held at the camera's x.
 */
using UnityEngine;
using System.Collections;

public class FadeIn : MonoBehaviour {

public 		bool	mb_isSprite;
public		bool	mb_isTxt;

void OnEnable()
{
	StartCoroutine(FadeInObj(1.0f, 0.0f, 3.0f));
}

IEnumerator FadeInObj(float start, float end, float time)
{
	float speed = 1/time;
    GameObject cam = GameObject.Find("Main Camera");
    
	for(float t = 1.0f; t > 0; t -= Time.deltaTime * speed)
	{
				
		// t falls from 1 toward 0, so alpha is 1 - t and rises; the loop ends just short of full
		// opacity.
		float a = Mathf.Lerp(start, end, t);
		if(!mb_isSprite)
		{
			gameObject.renderer.material.color = new Color(1.0f,1.0f,1.0f,a);
			if(!mb_isTxt)
			{
			    gameObject.transform.Translate(0f,t*3*Time.deltaTime, 0f);	
			}	
			else
			{
			    gameObject.transform.Translate(0f,0f,t*3*Time.deltaTime);
			    gameObject.transform.position = new Vector3(cam.transform.localPosition.x,gameObject.transform.position.y,gameObject.transform.position.z);
			}
		}
		else
		{
		    gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f,1.0f,1.0f,a);
		}
		yield return 0;
	}
}
}
