/*
 * Heart mini-game panel. FlirtBoy starts flirting only while tap is true, and flirting fills a
 * bar. Meanwhile a kid loops through warn and caught phases. A tap during the caught phase stops
 * the flirt and removes half the bar. A full bar completes mission 4, scores it from elapsed time
 * and grants an achievement for finishing within ten seconds. Closing resets the shared timer and
 * checks for a win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class heartsc : MonoBehaviour
{
    private GameObject clearText, closeBtn, snow, achive;
    private Animator closeAnim;
    private Animator bAnim, gAnim, kidAnim;
    private bool done, flirt, warn;
    private bool caught;
    [HideInInspector]
    public bool tap;

    private Image bar;


    // Use this for initialization
    void Start()
    {
        // These lookups depend on prefab child order: 2 is the clear text, 3 the close button, 4
        // the achievement, 0/0/2 to 4 the animators, and the bar sits deep under child 0/1.
        clearText = transform.GetChild(2).gameObject;

        closeBtn = transform.GetChild(3).gameObject;
        closeAnim = closeBtn.GetComponent<Animator>();
        closeBtn.GetComponent<Button>().onClick.AddListener(CloseHeartUI);

        achive = transform.GetChild(4).gameObject;

        kidAnim = transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<Animator>();
        gAnim = transform.GetChild(0).GetChild(0).GetChild(3).GetComponent<Animator>();
        bAnim = transform.GetChild(0).GetChild(0).GetChild(4).GetComponent<Animator>();

        bar = transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>();

        StartCoroutine(StartKidAnim());
    }

    // Update is called once per frame
    void Update()
    {
        closeAnim.SetBool("done", done);

        if (!done)
        {
            GameManager.game.timems += Time.deltaTime;
            // This check runs before the fill step below, so a bar that reaches 1 is detected on
            // the next frame.
            if (bar.fillAmount >= 1.0f)
            {
                done = true;
                tap = false;
                flirt = false;
                StopAllCoroutines();
                gAnim.GetComponent<BoxCollider2D>().enabled = false;
                Invoke("DoneFlirt", 0.5f);
            }
        }

        gAnim.SetBool("flirt", flirt);
        bAnim.SetBool("flirt", flirt);
        kidAnim.SetBool("warn", warn);
        kidAnim.SetBool("caught" , caught);
        if (flirt)
        {
            // The bar rises per frame, not per second, so its speed depends on frame rate: about
            // 455 flirting frames fill an empty bar.
            bar.fillAmount += 0.0022f;
        }
        // Clearing tap and flirt makes the penalty apply once per offending tap. fillAmount is
        // clamped to 0..1, so a bar at 0.3 drops to 0.
        if (tap && caught)
        {
            flirt = false;
            tap = false;
            bar.fillAmount -= 0.5f;
        }
    }

    public void FlirtBoy()
    {
        if (tap)
        {
            flirt = true;
            sound.sd.PlayKissSd();
        }
        if (tap == false)
        {
            flirt = false;
        }

        if(caught)
        {
            flirt = false;
            tap = false;
        }
    }

    /// <summary>
    /// One loop is 3 s calm, 1 s warn and 2.5 s caught, 6.5 s in all, then it restarts; it stops
    /// when the bar fills.
    /// </summary>
    IEnumerator StartKidAnim()
    {
        yield return new WaitForSeconds(3.0f);
        warn = true;
        yield return new WaitForSeconds(1.0f);
        caught = true;
        warn = false;
        yield return new WaitForSeconds(2.5f);
        caught = false;
        StartCoroutine(StartKidAnim());
    }

    private void DoneFlirt()
    {
        sound.sd.PlayClearSd();
        done = true;
        clearText.SetActive(true);
        GameManager.game.mission[4] = true;
        GameManager.game.SetMissionButtons();
        // The award is dscore divided by seconds spent, truncated. With dscore 100 and 8 seconds,
        // score rises by 12.
        GameManager.game.score += (int)(GameManager.game.dscore / GameManager.game.timems);
        GameManager.game.SetScore();
        Invoke("CheckAchivement", 0.5f);
    }

    private void CheckAchivement()
    {
        // timems still holds the panel's total time here, because it is reset only on close.
        if (GameManager.game.timems <= 10.0f)
        {
            sound.sd.PlayAchiveSd();
            achive.SetActive(true);
            PlayerPrefs.SetInt("love", 1);
            PlayerPrefs.Save();
        }
    }

    private void CloseHeartUI()
    {
        sound.sd.PlayClick();
        GameManager.game.timems = 0;
        GameManager.game.play = false;
        GameManager.game.CheckWinGame();
        Destroy(gameObject);              
    }
}
