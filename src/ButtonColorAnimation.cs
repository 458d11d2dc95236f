/*
 * Highlights a button while the pointer is held on it, and can slide the button into place when it
 * is enabled. OnEnable resets the colors and, if scrolling is on, puts the object at mv3_startX on
 * x or y. It then starts EnableAnimation, which moves the object to a target scaled once by the
 * screen aspect ratio. Update reads the mouse each frame, changes colors through changeColor and
 * sets _boolanimation to show whether the pointer was last over this object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider))]
public class ButtonColorAnimation : MonoBehaviour {
	
public 		bool		_boolanimation = false;
RaycastHit 				hit;
public		bool		mb_Y_Axis; // flag to decide animation to be in x-axis or y-axis;
public		bool		mb_scrollingAnimation = false;	//flag to show scroling effect
/// <summary>
/// Keeps re-enabling from multiplying mv3_TargetX again; without it a factor of 1.08 would compound
/// to 1.1664.
/// </summary>
private		bool		mb_scrollingAnimationOnce = true;

public		float		mv3_startX	=	-4.74f;
public		float		mv3_TargetX	=	-2.05f;


void Start()
{
}

void OnEnable()
{
     changeColor(false);
     if(mb_scrollingAnimation)
     {
        if(!mb_Y_Axis)
        gameObject.transform.position = new Vector3(mv3_startX,gameObject.transform.position.y,gameObject.transform.position.z);
        else
        gameObject.transform.position = new Vector3(gameObject.transform.position.x,mv3_startX,gameObject.transform.position.z);
        	
        StartCoroutine(EnableAnimation());
     }
     
}

IEnumerator  EnableAnimation()
{
    bool 		runloop = true;
    Vector3 	mv3_pos = gameObject.transform.position;
    
    float 		mf_screenAspet = (float) Screen.width/Screen.height;
    float 		mf_Scalefactor = 1;
    
    if(mf_screenAspet > 0.5f && mf_screenAspet < 0.6f)
    mf_Scalefactor = 1f;
    else if(mf_screenAspet > 0.6f && mf_screenAspet < 0.7f)
    mf_Scalefactor = 1.05f;
    else if(mf_screenAspet > 0.74f && mf_screenAspet < 0.8f)    
    mf_Scalefactor = 1.08f;
    
    // Example: at 1536x2048 the aspect is 0.75, so the target -2.05 becomes about -2.214.
    if(mb_scrollingAnimationOnce)
    {
        mv3_TargetX = mv3_TargetX*mf_Scalefactor;
        mb_scrollingAnimationOnce = false;
    }
    
    if(!mb_Y_Axis)
    {
        while(runloop)
        {
            // MoveTowards lands exactly on the target once it is within one step, so the equality
            // test ends the loop; from -4.74 to -2.05 at 0.2 per frame takes 14 frames.
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,new Vector3(mv3_TargetX,mv3_pos.y,mv3_pos.z), 0.2f);
            if(gameObject.transform.position.x == mv3_TargetX)
            runloop = false;
            
            yield return 0;
        }
    }
    else
    {
        while(runloop)
        {
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position,new Vector3(mv3_pos.x,mv3_TargetX,mv3_pos.z), 0.3f);
            if(gameObject.transform.position.y == mv3_TargetX)
            runloop = false;
            
            yield return 0;
        }
    }
}

void Update()
{
	Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	if(Input.GetMouseButtonDown(0))
	{
		if ( Physics.Raycast ( ray, out hit, Mathf.Infinity ) )
		{
			if(hit.collider.gameObject.name == gameObject.name)
			{
				changeColor(true);
			}
		}
	}
	else if(Input.GetMouseButton(0))
	{
	    if ( Physics.Raycast ( ray, out hit, Mathf.Infinity ) )
	    {
		    if(hit.collider.gameObject.name == gameObject.name)
		    {
			    _boolanimation = true;
			    changeColor(true);
		    }
		    else
		    {
			    _boolanimation = false;
			    changeColor(false);
		    }
	    }
	 }

	else if(Input.GetMouseButtonUp(0))
	{
        // The flag ends true for a release over this object, false over another collider, and
        // unchanged over empty space.
        changeColor(false);
        if ( Physics.Raycast ( ray, out hit, Mathf.Infinity ) )
	    {
		    if(hit.collider.gameObject.name == gameObject.name)
		    {
				_boolanimation = true;
		    }
		    else
		    {
			    _boolanimation = false;
		    }
	    }
    }

}

/// <summary>
/// Any first child must carry a TextMesh. Its text turns half-transparent green when pressed and
/// opaque white otherwise. The object's own material keeps its RGB and only switches alpha between
/// 0.8 and 1.
/// </summary>
private void changeColor(bool pbool)
{
    if(pbool)
    {
        gameObject.renderer.material.color = new Color(gameObject.renderer.material.color.r,gameObject.renderer.material.color.g,gameObject.renderer.material.color.b,0.8f);
        if(gameObject.transform.childCount > 0)
        { 
             Color color = Color.green;
             gameObject.transform.GetChild(0).GetComponent<TextMesh>().color = new Color(color.r,color.g,color.b,0.5f);
        }
    }
    else
    {
        gameObject.renderer.material.color = new Color(gameObject.renderer.material.color.r,gameObject.renderer.material.color.g,gameObject.renderer.material.color.b,1f);
        if(gameObject.transform.childCount > 0)
        { 
             Color color = Color.white;
             gameObject.transform.GetChild(0).GetComponent<TextMesh>().color = new Color(color.r,color.g,color.b,1f);
        }
    }
}

}
