/*
 * Plays looping background music from the shared Settings.music clips and keeps its volume in step
 * with the stored MusicMuted preference. Start registers this transform in Settings, adds a
 * separate music source and starts track song. ChangeSong switches tracks by index.
 */
using UnityEngine;

public class PlayMusic : MonoBehaviour {

	AudioSource audioSource;
	AudioSource music;
	public int song = 0;

	int previousSong = -1;

	// Use this for initialization
	void Start () {
		Settings.musicTrans = this.transform;

		audioSource = GetComponent<AudioSource>();

		if(!audioSource){
			audioSource = gameObject.AddComponent<AudioSource>();
		}
		music = gameObject.AddComponent<AudioSource>();

		music.clip = Settings.music[song];
		music.Play();
		music.loop = true;
		previousSong = song;

		if(!PlayerPrefs.HasKey("MusicMuted")){
			PlayerPrefs.SetFloat("MusicMuted", 0.5f);
		}
	}

	void Update(){
		if(PlayerPrefs.HasKey("MusicMuted")){
			music.volume = PlayerPrefs.GetFloat("MusicMuted");
		} else {
			music.volume = 0.5f;
			PlayerPrefs.SetFloat("MusicMuted", music.volume);
		}
	}


	public void ChangeSong (int songNum) {
		// A request for the track already playing is ignored, so that track does not restart.
		if(songNum != previousSong){
			previousSong = songNum;

			music.clip = Settings.music[songNum];
			music.Play();
			music.loop = true;
		}
	}
}
