/*
 * Runs the main menu. Start restores normal time and the saved sound setting, and it shows or
 * locks level buttons according to the saved unlock progress. When a level is picked, it stores
 * the choice and loads the gameplay scene asynchronously behind a progress bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuScripts : MonoBehaviour {

    public GameObject SoundOnBtn;
    public GameObject SoundOffBtn;
    public GameObject LevelSelectionMenu;
    public GameObject[] LevelButton;
    public GameObject[] LevelLock;
    public GameObject loadingObj;
    public Image Loadingstatus;
    public static MainMenuScripts Instance;

    public void Awake()
    {
        Instance = this;
    }
	
	// Use this for initialization
	void Start () {
        // Time can still be frozen at 0 if the player left gameplay from the pause menu.
        Time.timeScale = 1;
        // "Sound" is 0 for on and 1 for muted, matching SoundOn and SoundOff; if it is unset it
        // reads 0, so sound starts on.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            SoundOnBtn.SetActive(true);
            SoundOffBtn.SetActive(false);
            AudioListener.pause = false;
        }
        else
        {
            AudioListener.pause = true;
            SoundOnBtn.SetActive(false);
            SoundOffBtn.SetActive(true);
        }
        for (int i = 0; i < LevelButton.Length; i++)
        {
            // With "LevelNo" at 2, buttons 0 to 2 are shown and the later ones are locked.
            // LevelLock needs at least as many entries as LevelButton.
            if (i <= PlayerPrefs.GetInt("LevelNo"))
            {
                LevelButton[i].SetActive(true);
                LevelLock[i].SetActive(false);
            }
            else
            {
                LevelButton[i].SetActive(false);
                LevelLock[i].SetActive(true);
            }
        }
	}

    public void Play()
    {
        FacebookAdManager.Instance.ShowInterstitial();
    }

    public void RateUS()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    public void Games()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }
    public void SoundOff()
    {
        PlayerPrefs.SetInt("Sound",1);
        AudioListener.pause = true;
    }
    public void SoundOn()
    {
        PlayerPrefs.SetInt("Sound", 0);
        AudioListener.pause = false;
    }
    public void LevelSelection(int levelNo)
    {
        PlayerPrefs.SetInt("Level", levelNo);
        loadingObj.SetActive(true);
        StartCoroutine(LoadYourAsyncScene());
    }
    IEnumerator LoadYourAsyncScene()
    {
        AsyncOperation op = SceneManager.LoadSceneAsync(1);
        op.allowSceneActivation = false;
        // While activation is held back, Unity's load progress stops at 0.9, so the bar fills to
        // 0.9 before the scene is allowed to switch in.
        while (op.progress < 0.9f)
        {
            Loadingstatus.fillAmount = op.progress;
            yield return null;
        }
        op.allowSceneActivation = true;
    }
    public void Yes()
    {
        Application.Quit();
    }
}
