/*
 * Plays random background music that survives scene loads. Only the first instance to run Start is
 * kept, and later ones destroy their GameObject. Mute state comes from the "music" key and sets
 * the volume to 0 or 1.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {
	
	public static SoundManager soundManager = null;
		
	public AudioSource mainAudioSource;
	public AudioClip[] musicSound = new AudioClip[0];
	
	public static bool soundEnable;

	void Start(){
        if (soundManager != null)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            DontDestroyOnLoad(this);
            soundManager = this;
        }


		mainAudioSource = GetComponent<AudioSource>();
		soundEnable = bool.Parse(PlayerPrefs.GetString("music"));

		
		if(!soundEnable){
			mainAudioSource.volume = 0.0f;
		}

        StartCoroutine(PlayRandomMusic());
	}
	
	/// <summary>
	/// This does not flip soundEnable; the caller changes it first. bool.Parse ignores case, so the
	/// stored "True" or "False" reads back.
	/// </summary>
	public void SwitchSound (){
		Debug.Log(soundEnable);
        PlayerPrefs.SetString("music", soundEnable.ToString());

		if(soundEnable){
			mainAudioSource.volume = 1.0f;			
		}else{
			mainAudioSource.volume = 0.0f;
		}		
	}
	
	public IEnumerator PlayRandomMusic(){
		int currentTrack = Random.Range(0, musicSound.Length);
		int oldTrack = currentTrack;
		
		mainAudioSource.audio.clip = musicSound[currentTrack];
		mainAudioSource.audio.Play();
		
		while(true){
			yield return new WaitForSeconds(mainAudioSource.audio.clip.length);
			
			// A different track is drawn each time, except with only one track, which then
			// repeats.
			while(currentTrack == oldTrack && musicSound.Length > 1)
				currentTrack = Random.Range(0, musicSound.Length);
			
			oldTrack = currentTrack;
			
			mainAudioSource.audio.clip = musicSound[currentTrack];
			mainAudioSource.audio.Play();
		}
	}
}
