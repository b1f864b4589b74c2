/*
 * Runs a throwing game: while unfinished, each click spawns a ball under canvas2 at the mouse. A
 * ball inside the ±250 by ±150 local area stays for one second with throw and pop sounds; one
 * outside it is removed at once. The public CountThrow lowers the remaining count from 8, and at
 * zero the game ends: mission 1 is marked, a time-based score is added and an achievement counter
 * updates. timems gathers elapsed time until done, and closing resets it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ballsc : MonoBehaviour
{
    public GameObject ball;
    private int count = 8;
    private bool can = true;
    private GameObject clearText;
    private GameObject closeBtn;
    private GameObject achive;
    private Animator closeAnim;
    private bool done;
    public int select;

    // Start is called before the first frame update
    void Start()
    {
        clearText = transform.GetChild(2).gameObject;
        closeBtn = transform.GetChild(3).gameObject;
        closeAnim = closeBtn.GetComponent<Animator>();
        closeBtn.GetComponent<Button>().onClick.AddListener(CloseBallUI);
        achive = transform.GetChild(4).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        closeAnim.SetBool("done", done);
        if (done == false)
        {
            GameManager.game.timems += Time.deltaTime;
            // can blocks clicks until CanThrow runs: 1 s after an in-range throw, 0.1 s after an
            // out-of-range one.
            if (Input.GetMouseButtonDown(0) && can == true)
            {
                can = false;
                Vector2 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                GameObject go = Instantiate(ball, GameManager.game.canvas2.transform);
                go.transform.position = mousepos;
                // Bounds are checked in canvas2's local units after the world position is set.
                if (go.transform.localPosition.x >= -250 && go.transform.localPosition.x <= 250 && go.transform.localPosition.y >= -150 && go.transform.localPosition.y <= 150)
                {
                    sound.sd.PlayThrowSd();
                    Invoke("PlayPopSound", 0.4f);
                    Invoke("CanThrow", 1f);
                    Destroy(go, 1f);
                }
                else
                {
                    Destroy(go);
                    Invoke("CanThrow", 0.1f);
                }
            }
        }
    }

    void PlayPopSound()
    {
        sound.sd.PlayPopSd();
    }

    void CanThrow()
    {
        can = true;
    }

    public void CountThrow()
    {
        count--;
        // Clamping keeps the label from going negative, and clearing can stops throws during the
        // 0.5 s before DoneThrowBall.
        if (count <= 0)
        {
            count = 0;
            Invoke("DoneThrowBall", 0.5f);
            can = false;
        }
        transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<TextMeshProUGUI>().text = count.ToString();
    }

    void DoneThrowBall()
    {
        sound.sd.PlayClearSd();
        clearText.SetActive(true);
        done = true;
        GameManager.game.mission[1] = true;
        GameManager.game.SetMissionButtons();
        // Adds dscore divided by elapsed seconds; e.g. 100 over 20 s adds 5, and the int cast
        // truncates the fraction.
        GameManager.game.score += (int)(GameManager.game.dscore / GameManager.game.timems);
        GameManager.game.SetScore();
        Invoke("CheckAchivement", 0.5f);
    }

    void CheckAchivement()
    {
        // "ball" counts clears: no key stores 1, then 1 becomes 2 and 2 becomes 3. At 3 the
        // achievement plays and 3 is written to "fun" without changing "ball", so every later
        // clear repeats it.
        if (PlayerPrefs.HasKey("ball"))
        {
            int clears = PlayerPrefs.GetInt("ball");
            if (clears == 3)
            {
                sound.sd.PlayAchiveSd();
                achive.SetActive(true);
                PlayerPrefs.SetInt("fun", clears);
            }
            else
            {
                clears += 1;
                PlayerPrefs.SetInt("ball", clears);
            }
        }
        else
        {
            PlayerPrefs.SetInt("ball", 1);
        }
        PlayerPrefs.Save();
    }

    void CloseBallUI()
    {
        sound.sd.PlayClick();
        // Resetting timems starts the next panel's timing from zero.
        GameManager.game.timems = 0;
        GameManager.game.play = false;
        GameManager.game.CheckWinGame();
        Destroy(gameObject);
    }
}
