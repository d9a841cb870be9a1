/*
 * Binds the options screen controls to PlayerPrefs: each enable loads the stored values into the
 * controls, and each change handler writes one key and applies it. Reset and Credits open other
 * menu panels by sending SetActive to whichever ancestor handles it.
 */
using UnityEngine;

public class Options : MonoBehaviour 
{
	public UISlider MusicSlider;
	public UISlider SoundSlider;
	public UISprite MusicSprite;
	public UISprite SoundSprite;
    public UICheckbox TiltButton;
    public UICheckbox SwipeButton;
	public GameObject RestoreButton;
	public GameObject CheatButton;

	private int cheat;

	private void OnEnable()
	{
        cheat = 0;
		RestoreButton.SetActive(false);
		MusicSlider.sliderValue = PlayerPrefs.GetFloat("MusicVolume", 1);
		SoundSlider.sliderValue = PlayerPrefs.GetFloat("SoundVolume", 1);		
		MusicSprite.spriteName = MusicSlider.sliderValue == 0 ? "music_b" : "music";
		SoundSprite.spriteName = SoundSlider.sliderValue == 0 ? "sound_b" : "sound";
        TiltButton.isChecked = PlayerPrefs.GetInt("lowParticles", 0) == 1;
        // Checked means swipe is on, so the stored flag is the inverse; OnSwipe writes it back
        // inverted the same way.
        SwipeButton.isChecked = PlayerPrefs.GetInt("isSwipeDisabled", 0) == 0;
	}

	private void MusicSliderChange(float val)
	{
		PlayerPrefs.SetFloat("MusicVolume", val);
		MusicSprite.spriteName = val == 0 ? "music_b" : "music";
		Music.instance.SetVolume(val);
	}

    private void SoundSliderChange(float val)
    {
		PlayerPrefs.SetFloat("SoundVolume", val);
		SoundSprite.spriteName = val == 0 ? "sound_b" : "sound";
		AudioListener.volume = val;
		NGUITools.soundVolume = val;
    }

	/// <summary>
	/// The counter resets on every enable, so the fifteenth call during one visit reveals
	/// CheatButton.
	/// </summary>
	private void Cheat()
	{
		cheat++;
		if (cheat == 15)
		{
			CheatButton.SetActive(true);
		}
	}

	private void Reset()
	{
		SendMessageUpwards("SetActive", 6);
	}

	private void Credits()
	{
		SendMessageUpwards("SetActive", 8);
	}

	private void GiveAll()
	{
		PlayerPrefs.SetInt("coinsTotal", 9999999);
	}

    private void OnTilt(bool state)
    {
        LowParticles.Activate();
        PlayerPrefs.SetInt("lowParticles", state ? 1 : 0);
    }

    private void OnSwipe(bool state)
    {
        PlayerPrefs.SetInt("isSwipeDisabled", state ? 0 : 1);
    }
}
