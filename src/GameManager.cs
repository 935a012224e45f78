/*
 * Keeps shared gameplay state behind a static Instance that other scripts use. Start enables the
 * objects of the level stored under "Level". DoorOpen switches to the child camera and lets
 * passengers walk, and their arrivals lead to DoorClose, which reveals the level's next stop. The
 * trigger handlers in PlayerEnter end a run through LevelComplete or GameOver, and menu buttons
 * pause, resume, restart or change scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class LevelManager
{
    public GameObject mainObject;
    /// <summary>
    /// DoorClose indexes this array by stopCount, so it needs one entry for each door closing in
    /// the level.
    /// </summary>
    public GameObject[] secondStop;
}
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public LevelManager[] lm;
    public GameObject slowDownText;
    public GameObject slowDownText1;
    public GameObject pickButton;
    public GameObject doorClose;
    public GameObject controller;
    public GameObject GameOverMenu;
    public GameObject LevelCompleteMenu;
    public Slider accelaration;
    public bool pickActive;
    public bool doorOpen;
    public bool levelComplete;
    public bool gameOver;
    public int pickPassenger;
    public int LevelNo;
    private int stopCount;
    Camera mainCam;
    Camera extraCam;
    public AudioSource horn;
    public int levelIntro;
    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // "Level" holds the level picked in the menu and indexes lm, so it must lie within lm's
        // length; if it is unset it reads 0.
        LevelNo = PlayerPrefs.GetInt("Level");
        lm[LevelNo].mainObject.SetActive(true);
        mainCam = Camera.main;
        // The extra camera is the main camera's first child, and the door methods switch between
        // the two so that only one renders at a time.
        extraCam = Camera.main.transform.GetChild(0).GetComponent<Camera>();
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.pause = false;
        }
        else
        {
            AudioListener.pause = true;
        }
    }

    public void DoorOpen()
    {
        pickPassenger = 0;
        pickButton.SetActive(false);
        controller.SetActive(false);
        doorOpen = true;
        extraCam.enabled = true;
        mainCam.enabled = false;
        accelaration.value = -1;
    }
    public void DoorClose()
    {
        pickPassenger = 0;
        controller.SetActive(true);
        doorOpen = false;
        // Each close enables the next stop and then advances, so the first close enables
        // secondStop[0] and the second enables secondStop[1].
        lm[LevelNo].secondStop[stopCount].SetActive(true);
        stopCount++;
        doorClose.SetActive(false);
        mainCam.enabled = true;
        extraCam.enabled = false;
    }
    public void LevelComplete()
    {
        levelComplete = true;
        LevelCompleteMenu.SetActive(true);
        controller.SetActive(false);
        // "LevelNo" stores the highest unlocked level and is separate from "Level". Finishing
        // level 2 while it is 2 raises it to 3, but replaying level 1 leaves it unchanged.
        if (PlayerPrefs.GetInt("LevelNo") <= LevelNo)
        {
            PlayerPrefs.SetInt("LevelNo", LevelNo + 1);
        }
        FacebookAdManager.Instance.ShowInterstitial();
    }
    public void GameOver()
    {
        gameOver = true;
        GameOverMenu.SetActive(true);
        controller.SetActive(false);
        FacebookAdManager.Instance.ShowInterstitial();
    }
    
    public void Pause()
    {
        Time.timeScale = 0;
        controller.SetActive(false);
    }
    public void Resume()
    {
        Time.timeScale = 1f;
        controller.SetActive(true);
    }
    public void Next()
    {
        // Level 8 is the last level Next advances to, so from there it reloads level 8 in scene 1.
        if (LevelNo < 8)
        {
            PlayerPrefs.SetInt("Level", LevelNo + 1);
        }
        SceneManager.LoadScene(1);
    }
    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void Home()
    {
        SceneManager.LoadScene("MainMenu");
    }
    public void Horn()
    {
        if (!horn.isPlaying)
        {
            horn.Play();
        }
    }
}
