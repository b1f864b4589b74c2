/*
 * Guides the player through three panels in order: a button on step1 opens step2, and a button on
 * step2 opens step3. On step3 a send button appears only when the text field matches one of four
 * accepted sentences. Sending hides the button and arrow and shows step3's child 4, and a second
 * later mission 6 is marked and a time-based score is added. Each panel's listener is added only
 * when it opens, which fixes the order; timems runs until done, and closing resets it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class fotosc : MonoBehaviour
{
    private GameObject step1;
    private GameObject step2;
    private GameObject step3;
    private GameObject clearText;
    private GameObject arrow3;
    private GameObject closeBtn;
    private Animator closeAnim;
    private bool done;

    // Start is called before the first frame update
    void Start()
    {
        step1 = transform.GetChild(0).GetChild(0).GetChild(1).gameObject;
        step2 = transform.GetChild(0).GetChild(0).GetChild(2).gameObject;
        step3 = transform.GetChild(0).GetChild(0).GetChild(3).gameObject;
        clearText = transform.GetChild(2).gameObject;
        closeBtn = transform.GetChild(3).gameObject;
        closeAnim = closeBtn.GetComponent<Animator>();
        // Only step1's listener is added here; the listeners for step2 and step3 are added when
        // those panels open.
        step1.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(ShowStep2);
        closeBtn.GetComponent<Button>().onClick.AddListener(CloseFotoUI);
    }

    // Update is called once per frame
    void Update()
    {
        closeAnim.SetBool("done", done);
        if(done == false)
        {
            GameManager.game.timems += Time.deltaTime;
        }
    }

    void ShowStep2()
    {
        sound.sd.PlayClick();
        step1.SetActive(false);
        step2.SetActive(true);
        step2.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(ShowStep3);
    }

    void ShowStep3()
    {
        sound.sd.PlayClick();
        step2.SetActive(false);
        step3.SetActive(true);
        // arrow3 is set only here, so SendPhoto relies on step3 having been opened first.
        arrow3 = step3.transform.GetChild(5).gameObject;
        // onValueChanged fires on every edit, so GetInput tests the whole current text on each
        // keystroke.
        step3.transform.GetChild(2).GetComponent<TMP_InputField>().onValueChanged.AddListener(GetInput);
    }

    /// <summary>
    /// Accepts four exact strings that differ only in a capital or lowercase first letter and
    /// whether a space follows the comma. Any other text, including extra spaces, leaves the button
    /// as it was. Removing before adding keeps SendPhoto attached once, however often a match is
    /// typed.
    /// </summary>
    public void GetInput(string s)
    {
        if(s == "I love to play ice skate, cheer!")
        {
            step3.transform.GetChild(3).gameObject.SetActive(true);
            step3.transform.GetChild(3).GetComponent<Button>().onClick.RemoveListener(SendPhoto);
            step3.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(SendPhoto);
        }
        if (s == "i love to play ice skate, cheer!")
        {
            step3.transform.GetChild(3).gameObject.SetActive(true);
            step3.transform.GetChild(3).GetComponent<Button>().onClick.RemoveListener(SendPhoto);
            step3.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(SendPhoto);
        }
        if (s == "i love to play ice skate,cheer!")
        {
            step3.transform.GetChild(3).gameObject.SetActive(true);
            step3.transform.GetChild(3).GetComponent<Button>().onClick.RemoveListener(SendPhoto);
            step3.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(SendPhoto);
        }
        if (s == "I love to play ice skate,cheer!")
        {
            step3.transform.GetChild(3).gameObject.SetActive(true);
            step3.transform.GetChild(3).GetComponent<Button>().onClick.RemoveListener(SendPhoto);
            step3.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(SendPhoto);
        }
    }

    void SendPhoto()
    {
        sound.sd.PlayClick();
        step3.transform.GetChild(3).gameObject.SetActive(false);
        arrow3.SetActive(false);
        step3.transform.GetChild(4).gameObject.SetActive(true);
        // Completion follows one second after the send panel shows.
        Invoke("DoneUploadPhoto", 1f);
    }

    void DoneUploadPhoto()
    {
        sound.sd.PlayClearSd();
        clearText.SetActive(true);
        done = true;
        GameManager.game.mission[6] = true;
        GameManager.game.SetMissionButtons();
        // Score gain is dscore over elapsed seconds; e.g. 90 over 30 s adds 3.
        GameManager.game.score += (int)(GameManager.game.dscore / GameManager.game.timems);
        GameManager.game.SetScore();
    }

    void CloseFotoUI()
    {
        sound.sd.PlayClick();
        // Resets the shared timer and play flag, then checks for a win before the panel is
        // destroyed.
        GameManager.game.timems = 0;
        GameManager.game.play = false;
        GameManager.game.CheckWinGame();
        Destroy(gameObject);
    }
}
