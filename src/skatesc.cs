/*
 * Runs the skating mini-game. Alternate left and right presses make the skater push off, with each
 * press scrolling the background for 0.5 s, and the fifth press sends an obstacle in from the
 * right and enables the jump button. SkaterGirlTrigger reports obstacle contacts back here: a hit
 * drains the progress bar, and a pass fills it. When the bar is full, the game is cleared, mission
 * slot 0 is set, a time-based score is added and a clear counter in PlayerPrefs drives an
 * achievement. Update moves the obstacle, scrolls the background and pushes the hit and jump flags
 * into the animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class skatesc : MonoBehaviour
{
    public GameObject obtacle;

    GameObject clearText;
    GameObject closeBtn;
    GameObject achive;
    GameObject bar;
    GameObject buttons;
    /// <summary>
    /// The single live obstacle, which Update moves and destroys.
    /// </summary>
    GameObject obt;

    Animator closeAnim;
    Animator skateAnim;

    bool done;
    bool skate;
    bool hit;
    bool jump;

    float speed;
    Button left;
    Button right;
    Button up;
    public Sprite[] ObtacleImgs;
    /// <summary>
    /// Side presses since the last obstacle; it resets to 0 on the fifth.
    /// </summary>
    int count;

    RawImage runbg;
    void Start()
    {
        clearText = transform.GetChild(2).gameObject;
        closeBtn = transform.GetChild(3).gameObject;
        closeAnim = closeBtn.GetComponent<Animator>();
        closeBtn.GetComponent<Button>().onClick.AddListener(CloseSkateUI);
        achive = transform.GetChild(4).gameObject;
        skateAnim = transform.GetChild(0).GetChild(0).GetChild(2).GetComponentInChildren<Animator>();
        buttons = transform.GetChild(0).GetChild(2).gameObject;
        runbg = transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<RawImage>();
        bar = transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).gameObject;
        foreach (Button b in buttons.GetComponentsInChildren<Button>())
        {
            if (b.name == "up")
            {
                up = b;
                up.onClick.AddListener(HitUp);
            }
            if (b.name == "left")
            {
                left = b;
                left.onClick.AddListener(HitLeft);
            }
            if (b.name == "right")
            {
                right = b;
                right.onClick.AddListener(HitRight);
            }
        }
    }

    void Update()
    {
        closeAnim.SetBool("done", done);
        if(skate)
        {           
            // Scrolls the background horizontally by 0.0025 per frame, only while skate is set.
            speed += 0.0025f;
            runbg.uvRect = new Rect(speed, 0, 1, 1);
        }
        if (obt)
        {
            // The obstacle moves at 3.5 units per second in its own space and is destroyed once
            // its local x reaches -350, the mirror of its spawn at +350.
            obt.transform.Translate(Vector3.left * 3.5f * Time.deltaTime);
            if (obt.transform.localPosition.x <= -350)
            {
                Destroy(obt);
            }
        }

        if (!done)
        {
            GameManager.game.timems += Time.deltaTime;
            skateAnim.SetBool("hit", hit);
            skateAnim.SetBool("jump", jump);
        }
    }

    /// <summary>
    /// Each press runs DisableLeft, which makes the sides alternate. On the fifth press LetsSkate
    /// starts after DisableLeft, and both run to their first yield at once, so its lock on both
    /// side buttons overrides the swap just made.
    /// </summary>
    void HitLeft()
    {
        sound.sd.PlaySnowSd();
        count++;
        skate = true;
        skateAnim.speed = 1;
        if (count <= 5)
        {
            StartCoroutine(DisableLeft());
        }
        if (count == 5)
        {
            count = 0;
            StartCoroutine(LetsSkate());
        }
    }

    /// <summary>
    /// Locks this side, unlocks the other, then stops the animation and scrolling after 0.5 s.
    /// </summary>
    IEnumerator DisableLeft()
    {
        right.interactable = true;
        left.interactable = false;
        yield return new WaitForSeconds(0.5f);
        skateAnim.speed = 0;
        skate = false;
    }

    void HitRight()
    {
        sound.sd.PlaySnowSd();
        count++;
        skate = true;
        skateAnim.speed = 1;
        if (count <= 5)
        {
            StartCoroutine(DisableRight());
        }
        if (count == 5)
        {
            count = 0;
            StartCoroutine(LetsSkate());
        }
    }

    IEnumerator DisableRight()
    {
        left.interactable = true;
        right.interactable = false;
        yield return new WaitForSeconds(0.5f);
        skateAnim.speed = 0;
        skate = false;
    }

    void PlayCollideSound()
    {
        sound.sd.PlayCollideSd();
    }

    /// <summary>
    /// ObtacleImgs needs at least one sprite, or the index throws. The obstacle starts at local
    /// (350, -90.8) under the running panel.
    /// </summary>
    IEnumerator LetsSkate()
    {
        left.interactable = false;
        right.interactable = false;
        up.interactable = true;
        obt = Instantiate(obtacle, transform.GetChild(0).GetChild(0).transform);
        obt.GetComponent<Image>().sprite = ObtacleImgs[Random.Range(0, ObtacleImgs.Length)];
        obt.transform.localPosition = new Vector3(350,-90.8f,0);
        yield return new WaitForSeconds(0.5f);
        skate = true;
        skateAnim.speed = 1f;
    }

    IEnumerator SpawmObtacle()
    {
        yield return new WaitForSeconds(0.5f);
        up.interactable = true;
    }


    /// <summary>
    /// Called by SkaterGirlTrigger. Image clamps fillAmount to the range 0 to 1, so a hit on a
    /// nearly empty bar leaves it at 0.
    /// </summary>
    public void BeenHit()
    {
        sound.sd.PlayCollideSd();
        bar.GetComponent<Image>().fillAmount -= 0.5f;
        hit = true;
        up.interactable = false;
        StartCoroutine(LandDown());
    }

    /// <summary>
    /// Jumping also locks the jump button, and LandDown reopens the side buttons afterwards.
    /// </summary>
    void HitUp()
    {
        sound.sd.PlayJumpSd();
        jump = true;
        up.interactable = false;
        StartCoroutine(LandDown());
    }

    /// <summary>
    /// The hit or jump pose lasts 1.3 s, and skating stops 1 s later, so the side buttons return
    /// 2.3 s after the jump or hit.
    /// </summary>
    IEnumerator LandDown()
    {
        yield return new WaitForSeconds(1.3f);
        jump = false;
        hit = false;
        yield return new WaitForSeconds(1f);
        skateAnim.speed = 0;
        skate = false;
        left.interactable = true;
        right.interactable = true;
    }

    public void PassObtacles()
    {
        // Starting from empty, four passes give 0.26, 0.52, 0.78, then 1.04, clamped to 1, which
        // finishes the game. One hit costs about two passes.
        bar.GetComponent<Image>().fillAmount += 0.26f;
        if(bar.GetComponent<Image>().fillAmount >= 1)
        {
            Invoke("DoneSkate", 0.5f);
            buttons.SetActive(false);
        }
    }

    void DoneSkate()
    {
        sound.sd.PlayClearSd();
        done = true;
        clearText.SetActive(true);
        GameManager.game.mission[0] = true;
        GameManager.game.SetMissionButtons();
        // This is the same truncated time-based score as the pose game, for example 100 over 40
        // seconds adds 2.
        GameManager.game.score += ((int)(GameManager.game.dscore/GameManager.game.timems));
        GameManager.game.SetScore();
        Invoke("CheckAchivement", 0.5f);
    }

    /// <summary>
    /// The first clear stores 1 under "skate", and the next two raise it to 3. From the fourth
    /// clear on, the stored 3 no longer increments, so the achievement shows on that clear and on
    /// every later one.
    /// </summary>
    void CheckAchivement()
    {
        if (PlayerPrefs.HasKey("skate"))
        {
            int clears = PlayerPrefs.GetInt("skate");
            if (clears == 3)
            {
                sound.sd.PlayAchiveSd();
                achive.SetActive(true);
                PlayerPrefs.SetInt("skates", clears);
            }
            else
            {
                clears++;
                PlayerPrefs.SetInt("skate", clears);
            }
        }
        else
        {
            PlayerPrefs.SetInt("skate", 1);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Resets the shared timer and play flag before CheckWinGame, then removes the skating panel.
    /// </summary>
    void CloseSkateUI()
    {
        sound.sd.PlayClick();
        GameManager.game.timems = 0;
        GameManager.game.play = false;
        GameManager.game.CheckWinGame();
        Destroy(this.gameObject);
    }
}
