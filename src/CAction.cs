/*
 * Each action keeps its target and duration in the base fields, and runAction starts the
 * subclass's Run as a coroutine on the component. CSequence does not start its members: it steps
 * their Run enumerators inside its own coroutine and passes on each yield, so they play one after
 * another.
 */
using UnityEngine;
using System.Collections;

// Timed actions on a target object; runAction starts one, CSequence runs several one after another.
public class CAction : MonoBehaviour
{
	protected GameObject mTarget;
	protected float mDuration;

	public void runAction()
	{
		StartCoroutine(Run());
	}

	public virtual IEnumerator Run()
	{
		yield break;
	}
}

public class CScaleTo : CAction
{
	private Vector2 mScale;

	public void actionWith(GameObject target, Vector2 scale, float duration)
	{
		mTarget = target;
		mScale = scale;
		mDuration = duration;
	}

	public override IEnumerator Run()
	{
		Vector3 start = mTarget.transform.localScale;
		// t / mDuration runs from 0 toward 1. The loop may end short of 1, so the line after it
		// sets the exact scale. A duration of 0 skips the loop and sets the scale at once; z is
		// never changed.
		for(float t = 0; t < mDuration; t += Time.deltaTime)
		{
			mTarget.transform.localScale = new Vector3(Mathf.Lerp(start.x, mScale.x, t / mDuration), Mathf.Lerp(start.y, mScale.y, t / mDuration), start.z);
			yield return null;
		}
		mTarget.transform.localScale = new Vector3(mScale.x, mScale.y, start.z);
	}
}

public class CDelayTime : CAction
{
	public void actionWithDuration(float duration)
	{
		mDuration = duration;
	}

	public override IEnumerator Run()
	{
		yield return new WaitForSeconds(mDuration);
	}
}

public class CSequence : CAction
{
	private CAction[] mActions;

	public void actionWithActions(CAction[] actions)
	{
		mActions = actions;
	}

	public override IEnumerator Run()
	{
		foreach(CAction action in mActions)
		{
			// Each member's Run is called directly, so the members never need runAction.
			IEnumerator step = action.Run();
			while(step.MoveNext())
			{
				yield return step.Current;
			}
		}
	}
}
