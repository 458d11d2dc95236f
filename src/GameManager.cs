/*
 * Holds the scene-wide singleton that other scripts reach through GameManager.instance, plus
 * serialized LifeManager and SoundHandler helpers. GameStartEvent starts a run and switches the
 * music. LifeManager updates three life icons and pulses one of them. The shared
 * _IsLifeEffectRunning flag, cleared by a coroutine, keeps pulses at least two seconds apart, and
 * SoundHandler maps integer indexes to audio actions.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	
	#region Varibales
	
	public static GameManager instance;
	public eGameState _GameState;
	public PlayerController _PlayerController;
	
	public ScreenManager sMainScreenManager;
	
	public LifeManager _LifeManager;
	[HideInInspector]
	public GameHUDManager sGameHUDManager;
	public GUIText _ScoreText;
	
	public SoundHandler _SoundHandler;
	
	[HideInInspector]
	public bool _IsLifeEffectRunning;
	
	private float mStartingTime;
	private float mTimePassed;
	#endregion
	
	// Use this for initialization
	void Awake () {
		// Set in Awake so the Start methods of GameHUDManager and CollisionManager can find it.
		instance = this;
		_SoundHandler.PlayClip(1);
	}
	
	public void GameStartEvent()
	{
		mStartingTime = Time.time;
		_GameState = eGameState.Start;
		_PlayerController.StartStartingAnimation();
		
		_SoundHandler.PlayClip(4);
	}
	
	void Update()
	{
		// mTimePassed advances only in the Running state, not the Start state that GameStartEvent
		// sets.
		if(_GameState == eGameState.Running)
		{
			mTimePassed = Time.time - mStartingTime;
		}
	}
	
	public void ResetLifeEffect()
	{
		StartCoroutine(resetingLifeEffect());
	}
	IEnumerator resetingLifeEffect()
	{
		// Until this wait ends, ShowLifeEffect returns without animating.
		yield return new WaitForSeconds(2.0f);
		_IsLifeEffectRunning = false;
	}
}

[System.Serializable]
public class LifeManager
{
	public int _LifeCount;
	public GameObject _Life1;
	public GameObject _Life2;
	public GameObject _Life3;
	
	public Texture _EmptyLife;
	public Texture _FilledLife;
	
	/// <summary>
	/// value may be negative to remove lives, and the sound plays before clamping, so gaining at 3
	/// lives still plays clip 5.
	/// </summary>
	public void IncrementLife(int value)
	{
		_LifeCount += value;
		if(value > 0)
		{
			GameManager.instance._SoundHandler.PlayClip(5);
		}
		else if(value < 0)
		{
			GameManager.instance._SoundHandler.PlayClip(6);
		}
		// Only the upper bound is clamped, and a count outside 0 to 3 matches no case, leaving the
		// icons unchanged.
		if(_LifeCount > 3)
		{
			_LifeCount = 3;
		}
		// Each case fills the first _LifeCount icons and pulses the one that changed, so gaining
		// from 1 to 2 and losing from 2 to 1 both pulse _Life2.
		switch(_LifeCount)
		{
			case 0:
			{
				_Life1.guiTexture.texture = _EmptyLife;
				_Life2.guiTexture.texture = _EmptyLife;
				_Life3.guiTexture.texture = _EmptyLife;
				if(value > 0)
				{
				}
				else if(value < 0)
				{
					ShowLifeEffect(_Life1);
				}
			}
			break;
			
			case 1:
			{
				_Life1.guiTexture.texture = _FilledLife;
				_Life2.guiTexture.texture = _EmptyLife;
				_Life3.guiTexture.texture = _EmptyLife;
				
				if(value > 0)
				{
					ShowLifeEffect(_Life1);
				}
				else if(value < 0)
				{
					ShowLifeEffect(_Life2);
				}
			}
			break;
			
			case 2:
			{
				_Life1.guiTexture.texture = _FilledLife;
				_Life2.guiTexture.texture = _FilledLife;
				_Life3.guiTexture.texture = _EmptyLife;
				
				if(value > 0)
				{
					ShowLifeEffect(_Life2);
				}
				else if(value < 0)
				{
					ShowLifeEffect(_Life3);
				}
			}
			break;
			
			case 3:
			{
				_Life1.guiTexture.texture = _FilledLife;
				_Life2.guiTexture.texture = _FilledLife;
				_Life3.guiTexture.texture = _FilledLife;
				
				if(value > 0)
				{
					ShowLifeEffect(_Life3);
				}
				else if(value < 0)
				{
				}
			}
			break;
		}
	}
	
	void ShowLifeEffect(GameObject mLifeTexture)
	{
		if(GameManager.instance._IsLifeEffectRunning == true)
		{
			return;
		}
		GameManager.instance._IsLifeEffectRunning = true;
		// A fresh set of action components is added on each call.
		CScaleTo mScaleUp = mLifeTexture.AddComponent<CScaleTo>();
		CScaleTo mScaleDown = mLifeTexture.AddComponent<CScaleTo>();
		CDelayTime mDelayTime = mLifeTexture.AddComponent<CDelayTime>();
		CSequence mSequence = mLifeTexture.AddComponent<CSequence>();
		// Scales to four times the current size in 0.1s, waits 0.1s, then returns to the size
		// captured here.
		mScaleUp.actionWith(mLifeTexture, new Vector2(mLifeTexture.transform.localScale.x * 4.0f, mLifeTexture.transform.localScale.y * 4.0f),0.1f);
		mScaleDown.actionWith(mLifeTexture, new Vector2(mLifeTexture.transform.localScale.x , mLifeTexture.transform.localScale.y),0.1f);
		mDelayTime.actionWithDuration(0.1f);
		mSequence.actionWithActions(new CAction[]{mScaleUp,mDelayTime,mScaleDown});
		mSequence.runAction();
		GameManager.instance.ResetLifeEffect();
	}
}

[System.Serializable]
public class SoundHandler
{
	public AudioClip _GameTuneClip;
	public AudioClip _ButtonClip;
	public AudioClip _CoinCollectClip;
	public AudioClip _StartAudio;
	public AudioClip _CollidedClip;
	public AudioClip _ExtraLifeWon;
	public AudioClip _DeathClip;
	
	public AudioSource _BgSource;
	public AudioSource _ClipSource;
	
	/// <summary>
	/// Index 1 starts the background, 4 swaps to the game tune, and 2, 3, 5, 6 and 7 are one-shots;
	/// any other index does nothing.
	/// </summary>
	public void PlayClip(int index)
	{
		if(index == 1)//game bg tune
		{
			_BgSource.audio.Play();
		}
		else if(index == 2)
		{
			_ClipSource.PlayOneShot(_StartAudio);
		}
		else if(index == 3)
		{
			_ClipSource.PlayOneShot(_CoinCollectClip);
		}
		else if(index == 4)
		{
			_BgSource.audio.Stop();
			// Plays the start sound through the index 2 branch before the background clip changes.
			PlayClip(2);
			_BgSource.audio.clip = _GameTuneClip;
			_BgSource.audio.Play();
		}
		else if(index == 5)
		{
			_ClipSource.PlayOneShot(_ExtraLifeWon);
		}
		else if(index == 6)
		{
			_ClipSource.PlayOneShot(_CollidedClip);
		}
		else if(index == 7)
		{
			_ClipSource.PlayOneShot(_DeathClip);
		}
	}
}
