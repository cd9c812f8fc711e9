/*
 * Switches the background music between the menu and gameplay clips and follows the music setting
 * from GameDB. stichSound records the loaded clip, 0 for main and 1 for gameplay. Each Open method
 * swaps clips only when the other clip is loaded; otherwise it just resumes a stopped source. Both
 * do nothing until a setting event with music_sound 1 sets musicStatus true.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

	[Header("Audio Source")]
	public AudioSource audioSource;

	[Header("Main Clip")]
	public AudioClip mainClip;
	public AudioClip gamePlayClip;

	private bool musicStatus;
	private int stichSound;

	void Awake(){
		GameDB._OnChangeSoundSetting += new GameDB.OnChangeSoundSetting (GameDB__OnChangeSoundSetting);
		audioSource.clip = mainClip;
	}

	void OnDestroy(){
		GameDB._OnChangeSoundSetting -= new GameDB.OnChangeSoundSetting (GameDB__OnChangeSoundSetting);
	}



	public void OpenGamePlay(){

		if (musicStatus) {
			if (stichSound == 0) {
				stichSound = 1;
				audioSource.Stop ();
				audioSource.clip = gamePlayClip;
				audioSource.Play ();
			}else{
				if(audioSource.isPlaying==false){
					audioSource.Play ();
				}
			}
		}
	}

	public void OpenMainMenu(){
		if (musicStatus) {
			if (stichSound == 1) {
				stichSound = 0;
				audioSource.Stop ();
				audioSource.clip = mainClip;
				audioSource.Play ();
			}else{
				if(audioSource.isPlaying==false){
					audioSource.Play ();
				}
			}
		}
	}

	void GameDB__OnChangeSoundSetting (int music_sound, bool val)
	{
		Debug.Log("MUSIC "+val);
		if (music_sound == 1) {
			musicStatus = val;
			if (val) {
				audioSource.Play();
			}else{
				audioSource.Stop();
			}
		}
	}
}
