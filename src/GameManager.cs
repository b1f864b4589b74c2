/*
 * Runs the game scene through one shared instance that the mini-game panels reach via the static
 * game field. A menu button clones a panel prefab under canvas2 and records it. The panel then
 * works on its own. When it finishes, it sets its mission flag, adds to score and calls
 * CheckWinGame on close. Once all seven flags are true, the win panel appears after a delay.
 * CloseAllUI is the other ending: it destroys every spawned panel, plays the caught animation and
 * later shows the game-over panel. Both endings keep the best score in PlayerPrefs. timetick, play
 * and timems are state the panels read and reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class GameManager : MonoBehaviour
{
    public GameObject pauseUI, exitUI, itemPanel, canvas2;
    public GameObject skateUI, ballUI, poseUI, chocoUI, heartUI, lipUI, fotoUI;
    public GameObject overUI, winUI;
    /// <summary>
    /// timetick is cleared by pause and by both endings. play is true while a mini-game panel is
    /// open. over selects the game-over message.
    /// </summary>
    public bool timetick, play, over, win, pause;
    private bool exit;
    /// <summary>
    /// timems holds the seconds spent in the current mini-game. The panel accumulates it and resets
    /// it to 0 on close. dscore is divided by it to give the score award.
    /// </summary>
    public float gametime, timems ,dscore;
    public Toggle soundBtn;
    /// <summary>
    /// Assigned in Awake so it is set before any panel's Start uses it.
    /// </summary>
    public static GameManager game = null;
    public int score;
    public TextMeshProUGUI scoreText , winText , winscoreText , bestwinscoreText , overText , ovscoreText , bestovText;
    public static int noads;
    public girlAni GirlAni;
    private GameObject promoAds;

    /// <summary>
    /// Every spawned panel is recorded here so CloseAllUI can destroy them together.
    /// </summary>
    private List<GameObject> AllUIs = new List<GameObject>();

    /// <summary>
    /// One flag per mission button in itemPanel, matched by child index; panels set their own index
    /// (heart 4, lips 5).
    /// </summary>
    public bool[] mission = new bool[7];

    // Use this for initialization
    void Awake()
    {
        game = this;        
    }

    void Start()
    {
        SetSoundSetting();        
        promoAds = GameObject.Find("promoads");
    }

    // Update is called once per frame
    void Update()
    {
        // Escape opens the exit prompt only while no mini-game panel is open.
        if (!play)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ExitGame();
            }
        }
    }

    private void SetSoundSetting()
    {
        // The toggle starts from the stored mute state. Each later change flips sound through
        // ChangeSound rather than reading the toggle's value.
        soundBtn.isOn = sound.mute;
        soundBtn.onValueChanged.AddListener((bool on) => {

            sound.sd.ChangeSound();

        });
    }

    public void PauseGame()
    {
        sound.sd.PlayClick();
        // The same button opens and closes the pause panel, and timetick follows the inverse of
        // pause.
        pause = !pause;
        pauseUI.SetActive(pause);
        if (pause)
        {
            GameManager.game.timetick = false;
        }
        else
        {
            GameManager.game.timetick = true;
        }
    }

    public void ExitGame()
    {
        sound.sd.PlayClick();
        exit = !exit;
        exitUI.SetActive(exit);
    }

    public void QuitPlay()
    {
        sound.sd.PlayClick();
        // The menu scene loads one second later through the coroutine.
        StartCoroutine(BackMenu());
    }

    IEnumerator BackMenu()
    {
        yield return new WaitForSeconds(1.0f);
        SceneManager.LoadScene("MenuScene");
    }

    /// <summary>
    /// For each completed mission, child 0 of its button is hidden, child 1 is shown and the Button
    /// is disabled so that mini-game can't be reopened. Nothing is re-enabled, so repeated calls
    /// change nothing further.
    /// </summary>
    public void SetMissionButtons()
    {
        for (int i = 0; i < mission.Length; i++)
        {
            if (mission[i])
            {
                itemPanel.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                itemPanel.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                itemPanel.transform.GetChild(i).GetComponent<Button>().enabled = false;
            }
        }
    }

    public void SetScore()
    {
        scoreText.text = score.ToString();
    }


    /// <summary>
    /// Each Show method sets play, clones its prefab under canvas2 and records it in AllUIs. The
    /// panel's own script clears play when it closes.
    /// </summary>
    public void ShowSkateUI()
    {
        sound.sd.PlayClick();
        play = true;
        GameObject panel = Instantiate(skateUI, canvas2.transform);
        panel.name = "skateUI";
        AllUIs.Add(panel);
    }

    public void ShowBallUI()
    {
        sound.sd.PlayClick();
        play = true;
        GameObject panel = Instantiate(ballUI, canvas2.transform);
        panel.name = "ballUI";
        AllUIs.Add(panel);
    }

    public void ShowPoseUI()
    {
        sound.sd.PlayClick();
        play = true;
        GameObject panel = Instantiate(poseUI, canvas2.transform);
        panel.name = "poseUI";
        AllUIs.Add(panel);
    }

    public void ShowChocoUI()
    {
        sound.sd.PlayClick();
        play = true;
        GameObject panel = Instantiate(chocoUI, canvas2.transform);
        panel.name = "chocoUI";
        AllUIs.Add(panel);
    }

    public void ShowHeartUI()
    {
        sound.sd.PlayClick();
        play = true;
        GameObject panel = Instantiate(heartUI, canvas2.transform);
        panel.name = "heartUI";
        AllUIs.Add(panel);
    }

    public void ShowLipUI()
    {
        sound.sd.PlayClick();
        play = true;
        GameObject panel = Instantiate(lipUI, canvas2.transform);
        panel.name = "lipUI";
        AllUIs.Add(panel);
    }

    public void ShowFotoUI()
    {
        sound.sd.PlayClick();
        play = true;
        GameObject panel = Instantiate(fotoUI, canvas2.transform);
        AllUIs.Add(panel);
    }

    /// <summary>
    /// Called by every panel on close. Until all seven flags are true it does nothing. After that
    /// it marks completion in PlayerPrefs and shows the win panel two seconds later.
    /// </summary>
    public void CheckWinGame()
    {
        if (YouWin())
        {
            Invoke("WinGame", 2.0f);
            PlayerPrefs.SetString("complete", "complete");
            PlayerPrefs.Save();
        }
    }

    private bool YouWin()
    {
        // Stops at the first false flag.
        bool allMission = true;
        for (int i = 0; i < mission.Length; i++)
        {
            if (mission[i] == false)
            {
                allMission = false;
                break;
            }
        }

        return allMission;
    }

    private void WinGame()
    {
        GameManager.game.timetick = false;
        win = true;
        sound.sd.PlayWinSd();
        winUI.SetActive(true);
        winText.text = "Sarah had a wonderful time in ice skate game. She also enjoyed her date with Tim. Great girl!";
        winscoreText.text = "Points: " + score.ToString();

        // The best score is overwritten when the current score ties or beats it. With a stored
        // best of 300, a score of 250 shows 300 and leaves it, while 300 or 320 writes the new
        // score.
        if (PlayerPrefs.HasKey("best"))
        {
            int getBest = PlayerPrefs.GetInt("best");
            if (getBest > score)
            {
                bestwinscoreText.text = "Best Points: " + getBest.ToString();
            }
            else
            {
                bestwinscoreText.text = "Best Points: " + score.ToString();
                PlayerPrefs.SetInt("best", score);
                PlayerPrefs.Save();
            }
        }
        else
        {
            bestwinscoreText.text = "Best Points: " + score.ToString();
            PlayerPrefs.SetInt("best", score);
            PlayerPrefs.Save();
        }

        PlayerPrefs.SetInt("complete", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Caught ending: freezes the timer, starts the caught animation, destroys every panel in
    /// AllUIs and shows the game-over panel four seconds later.
    /// </summary>
    public void CloseAllUI()
    {
        GameManager.game.timetick = false;
        Invoke("GameOver", 4.0f);
        GirlAni.GetCaught();
        foreach (GameObject ui in AllUIs)
        {
            Destroy(ui);
        }
    }

    private void GameOver()
    {
        sound.sd.PlayOverSd();
        overUI.SetActive(true);
        // The promo object is looked up by name in Start, and the ad call runs only if it was
        // found.
        if(promoAds)
        {
            promoads.Instance.ShowAds();
        }

        // over selects the out-of-time message; otherwise the caught message is shown.
        if(over)
        {
            overText.text = "Sarah can't complete all missions on time!";
        }
        else
        {
            overText.text = "Sarah has been caught by the park ranger!";
        }

        ovscoreText.text = "You scored: " + score.ToString();

        // Same best-score rule as WinGame, on the same key, so both endings share one record.
        if (PlayerPrefs.HasKey("best"))
        {
            int getBest = PlayerPrefs.GetInt("best");
            if (getBest > score)
            {
                bestovText.text = "Best Score: " + getBest.ToString();
            }
            else
            {
                bestovText.text = "Best Score: " + score.ToString();
                PlayerPrefs.SetInt("best", score);
                PlayerPrefs.Save();
            }
        }
        else
        {
            bestovText.text = "Best Score: " + score.ToString();
            PlayerPrefs.SetInt("best", score);
            PlayerPrefs.Save();
        }
    }


    public void MoreGame()
    {        
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.calvilio.fashionstylist");
    }

    public void RateGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ellelor.iceskateslacking");
    }
}
