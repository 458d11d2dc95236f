/*
 * Plays button, effect, blast and background-music sounds from one lazily created object that
 * survives scene loads. The Instance getter builds that object on first use, adding three
 * AudioSources and loading four clips from Resources. The play methods rely on these statics, so
 * they work only after Instance has been read.
 */
using UnityEngine;
	 
public class ButtonSoundManagerCs : MonoBehaviour {
	
	static 	AudioSource _AudioSourcemusic;
	static 	AudioSource _AudioSourceBlast;	
	static 	AudioClip _btnclip;	
	static 	AudioClip _musicClip;
	static 	AudioClip _effectClip;
	static 	AudioClip _BlastClip;
	
	static ButtonSoundManagerCs minstance;
	static AudioSource _audiosource = null;

	public static ButtonSoundManagerCs Instance{
		get
		{
			if(minstance == null)
			{
				GameObject obj = new GameObject();
				obj.name = "ButtonSoundManager";
				obj.transform.position = Camera.main.transform.position;
				DontDestroyOnLoad(obj);
				minstance = obj.AddComponent<ButtonSoundManagerCs>();
				_audiosource = obj.AddComponent<AudioSource>();
				_AudioSourcemusic = obj.AddComponent<AudioSource>();
				_AudioSourceBlast = obj.AddComponent<AudioSource>();
				_btnclip = Resources.Load("soundclips/buttonclick") as AudioClip;
				_effectClip = Resources.Load("soundclips/effectClip") as AudioClip;
				_musicClip  = Resources.Load("soundclips/BgMusic") as AudioClip;
				_BlastClip  = Resources.Load("soundclips/Blast") as AudioClip;
			}
			return minstance;
		}
	}



		
		public void playBtnSound()
		{
			// A stored value of 0, which is also what GetInt returns for a missing key, means
			// sound is on.
			if(PlayerPrefs.GetInt("GAME_SOUND") == 0)
			{	
				_audiosource.clip = _btnclip;
				_audiosource.Play();
				_audiosource.loop = false;
			}
		}
		
		public void playBlastSound()
		{
			if(PlayerPrefs.GetInt("GAME_SOUND") == 0)
			{	
				_AudioSourceBlast.clip = _BlastClip;
				_AudioSourceBlast.Play();
				_AudioSourceBlast.loop = false;
			}
		}		
		public void PlayEffectSound()
 		{
			if(PlayerPrefs.GetInt("GAME_SOUND") == 0)
			{	
				// Shares the click source, so an effect cuts off a playing click and the reverse.
				_audiosource.clip = _effectClip;
				_audiosource.Play();
				_audiosource.loop = false;
			}
 		}
		

		public void PlayBgMusic()
		{
			if(PlayerPrefs.GetInt("GAME_MUSIC") == 0)
			{	
				_AudioSourcemusic.clip = _musicClip;
				_AudioSourcemusic.volume = 0.3f;
				_AudioSourcemusic.Play();
				_AudioSourcemusic.loop = true;
			}
			else
				_AudioSourcemusic.Stop();
		}
		
		/// <summary>
		/// Stops only the music; clicks, effects and blasts keep playing.
		/// </summary>
		public	void	StopSound()
		{
			_AudioSourcemusic.Stop();
		}
}
