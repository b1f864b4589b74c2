/*
 * Drives the main menu, where buttons toggle the start, achievement, settings and exit panels with
 * a click sound. The start button loads the game scene one second after its sound. The achievement
 * panel reads PlayerPrefs keys written during play and marks the unlocked rows. Opening settings
 * fetches prices from the purchaser and shows its price text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class MenuSc : MonoBehaviour
{
    public GameObject achiveUI, startUI, exitUI, aboard;
    public GameObject startBtn, achiveBtn, moreBtn, setUI;
    private bool exit, sett;    
    public TextMeshProUGUI adprice;
    public Purchaser purchase;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Escape toggles the exit panel at any time, so a second press closes it again.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowCloseExitUI();
        }
    }

    /// <summary>
    /// The argument is inverted before use. A button passing false opens the start panel and hides
    /// the three main buttons; passing true closes it and restores them.
    /// </summary>
    public void ShowCloseStartUI(bool start)
    {
        sound.sd.PlayClick();
        start = !start;
        startUI.SetActive(start);
        startBtn.SetActive(!start);
        achiveBtn.SetActive(!start);
        moreBtn.SetActive(!start);
    }

    public void StartGame()
    {
        sound.sd.PlayStartSd();
        Invoke("PlayGame", 1.0f);
    }

    private void PlayGame()
    {
        SceneManager.LoadScene("GameScene");
    }

    public void ShowCloseAchiveUI(bool achive)
    {
        sound.sd.PlayClick();
        achive = !achive;
        achiveUI.SetActive(achive);
        startBtn.SetActive(!achive);
        achiveBtn.SetActive(!achive);
        moreBtn.SetActive(!achive);

        if(achive)
        {
            // A key's presence unlocks its row under child 1: the row's lock image (child 0, then
            // 2) is hidden and its child 3 image is tinted green. Only presence is checked, not
            // the stored value.
            if(PlayerPrefs.HasKey("love"))
            {
                achiveUI.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(false);
                achiveUI.transform.GetChild(1).GetChild(0).GetChild(3).GetComponent<Image>().color = new Color32(0, 255, 55, 255);
            }
            if (PlayerPrefs.HasKey("skates"))
            {
                achiveUI.transform.GetChild(1).GetChild(1).GetChild(0).GetChild(2).gameObject.SetActive(false);
                achiveUI.transform.GetChild(1).GetChild(1).GetChild(3).GetComponent<Image>().color = new Color32(0, 255, 55, 255);
            }
            if (PlayerPrefs.HasKey("complete"))
            {
                achiveUI.transform.GetChild(1).GetChild(2).GetChild(0).GetChild(2).gameObject.SetActive(false);
                achiveUI.transform.GetChild(1).GetChild(2).GetChild(3).GetComponent<Image>().color = new Color32(0, 255, 55, 255);
            }
            if (PlayerPrefs.HasKey("fun"))
            {
                achiveUI.transform.GetChild(1).GetChild(3).GetChild(0).GetChild(2).gameObject.SetActive(false);
                achiveUI.transform.GetChild(1).GetChild(3).GetChild(3).GetComponent<Image>().color = new Color32(0, 255, 55, 255);
            }
        }
    }

    public void ShowSettingUI()
    {
        sound.sd.PlayClick();
        sett = !sett;
        setUI.SetActive(sett);

        // Prices are requested each time the panel opens, and the text is read right after
        // GetPrices returns.
        if(sett)
        {
            purchase.GetPrices();
            adprice.text = purchase.price;
        }
    }
   
    public void ShowCloseExitUI()
    {
        sound.sd.PlayClick();
        exit = !exit;
        exitUI.SetActive(exit);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
