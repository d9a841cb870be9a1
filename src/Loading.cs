/*
 * Shows the loading screen and then loads the Menu scene. Update lets five frames pass and then,
 * once, keeps the screen awake, applies the saved sound volume, loads the text pack for the system
 * language and schedules Load five seconds later. Brazilian Portuguese is told apart from other
 * Portuguese by the Android default locale's country.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System;

public class Loading : MonoBehaviour {
	public UILabel loadingLabel;
	public GameObject progressBar;
    public GameObject BillingManager;
    int counter=0;
	
	// Update is called once per frame
	void Update () {
        Application.targetFrameRate=30;
        // counter reaches 5 over the first five frames; the sixth frame finds it equal to 5,
        // raises it to 6 and runs the setup, and every later frame returns at the next check.
        if(counter<5){
            counter++;
            return;
        }
        if(counter>5)
            return;
        counter++;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        AudioListener.volume=PlayerPrefs.GetFloat("SoundVolume",1.0f);
        int languageID=0;
        SystemLanguage language=Application.systemLanguage;
        if(language==SystemLanguage.German)
            languageID=1;
        else if(language==SystemLanguage.French)
            languageID=2;
        else if(language==SystemLanguage.Italian)
            languageID=3;
        else if(language==SystemLanguage.Spanish)
            languageID=4;
        else if(language==SystemLanguage.Turkish)
            languageID=5;
        else if(language==SystemLanguage.Portuguese){
            languageID=6;
            if(getCountry()=="BR")
                languageID=7;
        }

        TextAsset asset = Resources.Load("gameTexts") as TextAsset;
        LanguagePack.Create(new MemoryStream(asset.bytes),languageID);
        loadingLabel.text=LanguagePack.GetTranslatedString("TID_LOADING");
		progressBar.SetActive(true);
		Invoke("Load",5.0f);
	}
	
	private void Load()
	{
		SceneManager.LoadSceneAsync("Menu");
	}

    public static string getCountry() {
        try {
             AndroidJavaClass cls_Locale = new AndroidJavaClass("java.util.Locale");           
             AndroidJavaObject objLocale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault"); 
             return (objLocale.Call<string>("getCountry"));
        } catch (System.Exception e) {            
            // Off Android, or on any failure, the message is returned instead, which is not "BR",
            // so Portuguese keeps index 6.
            return e.Message;
        }
    }
}
