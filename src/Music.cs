/*
 * Plays background music by starting a random clip whenever the source has stopped and the music
 * is not paused. Music volume comes from the "MusicVolume" preference and ignores the listener
 * volume, which is set from "SoundVolume".
 */
using UnityEngine;
using System.Collections.Generic;

public class Music : MonoBehaviour
{
	public static Music instance;

	public List<AudioClip> clips;

	private bool pause;
	private AudioSource audioSource;

	private void Awake ()
	{
		instance = this;
        pause = false;
        audioSource = GetComponent<AudioSource>();
        audioSource.ignoreListenerVolume = true;
        SetVolume(PlayerPrefs.GetFloat("MusicVolume", 1));
	}

	private void Start ()
	{
		AudioListener.volume = PlayerPrefs.GetFloat ("SoundVolume", 1);
		NGUITools.soundVolume = PlayerPrefs.GetFloat ("SoundVolume", 1);
        
	}
	
	// Update is called once per frame
	private void Update ()
	{
        // Clips are chosen independently each time, so the same clip can play twice in a row. The
        // pause flag stops a paused source from being restarted here.
        if (!pause && !audioSource.isPlaying && clips != null && clips.Count > 0)
        {
            audioSource.clip = clips [Random.Range (0, clips.Count)];
            audioSource.Play ();
        }
	}

	public void SetVolume(float val)
	{
		audioSource.volume = val;
	}

	public void Pause()
	{
		pause = true;
        audioSource.Pause(); 
	}

	public void Resume()
	{
		pause = false;
		audioSource.Play();
	}

}
