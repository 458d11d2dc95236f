/*
 * Gives a 3D button a press effect and a star display. While a press that began on the button
 * stays over it, the object shrinks to 80 percent of its stored resting scale. It snaps back on
 * release or when the pointer is over no collider. Awake records the resting scale and the star
 * children, and setScale replaces that resting scale.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class ButtonAnimation3DCs : MonoBehaviour 
{
	public		Vector3		mv3_OriginalScale;
	
	private 	bool		mbanimationEnable;
	public		bool		_boolanimation = false;
	RaycastHit 				hit;	

	private		List<GameObject>	mlist_stars	=	new List<GameObject>();

	void  Awake()
	{
		mlist_stars.Clear();
		mv3_OriginalScale = gameObject.transform.localScale;
		for(int ii=0; ii<transform.childCount; ii++)
		{
			// Children are collected in index order, which is the order setStarCount lights them.
			if(transform.GetChild(ii).name.Contains("Star"))
			{	
				mlist_stars.Add(transform.GetChild(ii).gameObject);
			}
		}
		
		_boolanimation	= false;
	}
	
	public	void 	setScale(Vector3 pscale)
	{
	    mv3_OriginalScale = pscale;
	}
		
	public	void    ResetScale()
	{
	    gameObject.transform.localScale = mv3_OriginalScale;
	}

	void Update()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if(Input.GetMouseButtonDown(0))
		{
			if ( Physics.Raycast ( ray, out hit, Mathf.Infinity ) )
			{
				// Hits are matched by object name, so any collider with the same name also counts.
				if(hit.collider.gameObject.name == gameObject.name)
				{
				    mbanimationEnable = true;
				}
			}
		}
		else if(Input.GetMouseButtonUp(0))
		{	
			mbanimationEnable = false;
		    gameObject.transform.localScale = mv3_OriginalScale;
	  	}

		if(mbanimationEnable)
		{
			if ( Physics.Raycast ( ray, out hit, Mathf.Infinity ) )
			{
				if(hit.collider.gameObject.name == gameObject.name)
				{
				   gameObject.transform.localScale = mv3_OriginalScale*0.8f;
					_boolanimation = true;
				}
			}	
			if(!Physics.Raycast ( ray, out hit, Mathf.Infinity ))
			{
				gameObject.transform.localScale = mv3_OriginalScale;
				_boolanimation = false;
			}
		}
				
		else
		gameObject.transform.localScale = mv3_OriginalScale;
	}

	/// <summary>
	/// Example: with three stars and a count of 2, the first two turn white and the third black;
	/// zero or less turns all black.
	/// </summary>
	public	void  setStarCount(int pi_count)
	{
		for(int ii=0;ii<mlist_stars.Count;ii++)
		{
			if(ii < pi_count)
			{
				mlist_stars[ii].renderer.material.color = Color.white;
			}
			else
				mlist_stars[ii].renderer.material.color = Color.black;
		}
	}
}
