/*
 * Runs the pose mini-game, in which an arrow appears at a random side with a random direction and
 * the player must press the matching button. Five correct presses end a round: the progress bar
 * animates briefly, and the next pose flag (twist, then slide, then jump) is switched on. When the
 * bar's fill reaches 1 after a round, the game is cleared, mission slot 2 is set and a score based
 * on elapsed time is added. Update copies the flag fields into the animators each frame, and the
 * close button resets shared game state and destroys the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class posesc: MonoBehaviour
{
    public GameObject fallArrow;
    GameObject clearText;
    GameObject closeBtn;
    GameObject achive;
    GameObject bar;
    GameObject buttons;

    Animator closeAnim;
    Animator poseAnim;
    Animator barAnim;

    bool done;
    bool twist;
    bool slide;
    bool jump;

    /// <summary>
    /// Only the newest arrow is tracked, because every respawn path destroys the current one first.
    /// </summary>
    GameObject arrow;
    float posx;
    /// <summary>
    /// count holds correct presses in the current round, and step holds finished rounds for the
    /// pose animator.
    /// </summary>
    int count;
    int step;

    void Start()
    {
        clearText = transform.GetChild(2).gameObject;
        closeBtn = transform.GetChild(3).gameObject;
        closeAnim = closeBtn.GetComponent<Animator>();
        closeBtn.GetComponent<Button>().onClick.AddListener(ClosePoseUI);
        poseAnim = transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Animator>();
        bar = transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).gameObject;
        barAnim = transform.GetChild(0).GetChild(1).GetComponent<Animator>();
        // The bar animator stays frozen except for the 1.5 s that StopDanceAnim lets it run after
        // each round.
        barAnim.speed = 0;
        buttons = transform.GetChild(4).gameObject;
        SpawnArrow();

        // Buttons are bound by their GameObject name, so a button with any other name gets no
        // listener.
        foreach(Button b in buttons.GetComponentsInChildren<Button>())
        {
            if(b.name == "up")
            {
                b.onClick.AddListener(UpButton);
            }
            if (b.name == "left")
            {
                b.onClick.AddListener(LeftButton);
            }
            if (b.name == "right")
            {
                b.onClick.AddListener(RightButton);
            }
            if (b.name == "down")
            {
                b.onClick.AddListener(DownButton);
            }
        }
    }

    void Update()
    {
        closeAnim.SetBool("done", done);
        poseAnim.SetInteger("step", step);
        poseAnim.SetBool("twist", twist);
        poseAnim.SetBool("slide", slide);
        poseAnim.SetBool("jump", jump);

        // An arrow that reaches local y -190 without a matching press is replaced and does not
        // count.
        if (arrow)
        {
            if(arrow.transform.localPosition.y <= -190)
            {
                Destroy(arrow);
                SpawnArrow();
            }
        }

        // The elapsed time keeps growing until the game is cleared, and DonePosing later divides
        // by it.
        if (!done)
        {
            GameManager.game.timems += Time.deltaTime;
        }
    } 

    void SpawnArrow()
    {
        // Arrows start at local (±160, 180), so they travel 370 units before being discarded at
        // -190.
        if(Random.value > 0.5f)
        {
            posx = 160;
        }
        else
        {
            posx = -160;
        }
        arrow = Instantiate(fallArrow, transform.GetChild(0).GetChild(0).GetChild(2).transform);
        arrow.transform.localPosition = new Vector3(posx, 180, transform.localPosition.z);
        string[] direction = { "up", "down", "left", "right" };
        // The name doubles as the direction key that the button handlers compare; the integer
        // Random.Range excludes its upper bound, so it picks one of the four entries.
        arrow.name = direction[Random.Range(0, direction.Length)];
        if(arrow.name == "up")
        {
            arrow.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        if (arrow.name == "down")
        {
            arrow.transform.localRotation = Quaternion.Euler(0, 0, 180);
        }
        if (arrow.name == "left")
        {
            arrow.transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        if (arrow.name == "right")
        {
            arrow.transform.localRotation = Quaternion.Euler(0, 0, -90);
        }
    }
    

    /// <summary>
    /// A wrong press does nothing. On a correct press count goes 1 through 5, and the fifth (count
    /// &gt; 4) starts StopDanceAnim.
    /// </summary>
    void UpButton()
    {
        if (arrow && arrow.name == "up")
        {
            sound.sd.PlayPopSd();
            Destroy(arrow);
            SpawnArrow();
            count++;
            if (count > 4)
            {
                StartCoroutine(StopDanceAnim());
            }
        }
    }

    void DownButton()
    {
        if (arrow && arrow.name == "down")
        {
            sound.sd.PlayPopSd();
            Destroy(arrow);
            SpawnArrow();
            count++;
            if (count > 4)
            {
                StartCoroutine(StopDanceAnim());
            }
        }
    }

    void LeftButton()
    {
        if (arrow && arrow.name == "left")
        {
            sound.sd.PlayPopSd();
            Destroy(arrow);
            SpawnArrow();
            count++;
            if (count > 4)
            {
                StartCoroutine(StopDanceAnim());
            }
        }
    }

    void RightButton()
    {
        if (arrow && arrow.name == "right")
        {
            sound.sd.PlayPopSd();
            count++;
            Destroy(arrow);
            SpawnArrow();
            if (count > 4)
            {
                StartCoroutine(StopDanceAnim());
            }
        }
    }

    /// <summary>
    /// Each call advances exactly one pose flag, because the checks run from last to first: round
    /// one sets twist, round two slide, round three jump. If twist were tested first, one round
    /// would set all three.
    /// </summary>
    IEnumerator StopDanceAnim()
    {
        step++;
        count = 0;
        // The buttons are hidden while the bar animates, so no press can start a second
        // overlapping round.
        buttons.SetActive(false);
        barAnim.speed = 1;
        yield return new WaitForSeconds(1.5f);
        if (!jump && slide)
        {
            jump = true;
        }
        if (!slide && twist)
        {
            slide = true;
        }
        if (!twist)
        {
            twist = true;
        }
        barAnim.speed = 0;
        buttons.SetActive(true);
        CheckFinishPose();
    }
    void CheckFinishPose()
    {
        // Finishing needs a full bar and a live arrow; the arrow is removed and the buttons
        // hidden, and DonePosing is called by name 0.5 s later.
        if (bar.GetComponent<Image>().fillAmount >= 1 && arrow)
        {
            Destroy(arrow);
            buttons.SetActive(false);
            Invoke("DonePosing", 0.5f);
        }
    }

    void DonePosing()
    {
        sound.sd.PlayClearSd();
        done = true;
        clearText.SetActive(true);
        GameManager.game.mission[2] = true;
        GameManager.game.SetMissionButtons();
        // The integer cast truncates: for example, a dscore of 100 over 30 seconds adds 3.
        GameManager.game.score += ((int)(GameManager.game.dscore / GameManager.game.timems));
        GameManager.game.SetScore();
    }


    /// <summary>
    /// Resets the shared timer and play flag before CheckWinGame, then removes the whole pose
    /// panel.
    /// </summary>
    void ClosePoseUI()
    {
        sound.sd.PlayClick();
        GameManager.game.timems = 0;
        GameManager.game.play = false;
        GameManager.game.CheckWinGame();
        Destroy(this.gameObject);
    }
}
