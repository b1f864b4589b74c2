/*
 * The boss moves right along x every frame while the game runs. Entering x from -3 to 0 starts a
 * looping warning sound and signal animation. Reaching x 0 halts it for 4.5 seconds before it
 * walks on, and past x 12.5 it jumps back to its start position to repeat the lap. If play is true
 * while the boss stands halted, it is marked caught, its resume coroutine is stopped, and the
 * angry object appears and the UI closes. Update and the coroutines share the walk, warn, stop and
 * caught flags, so the order they are set in matters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossController : MonoBehaviour
{
    public GameObject signal;
    public GameObject angryObs;
    private Animator anim;
    private Animator animSignal;
    private bool walk = true;
    private bool warn;
    private bool stop;
    private bool caught;
    private Coroutine keepWalking, reposition;
    private float speed = 0.9f;
    private Vector3 startpos;

    // Start is called before the first frame update
    void Start()
    {
        anim = transform.GetChild(0).GetComponent<Animator>();
        animSignal = signal.GetComponent<Animator>();
        startpos = new Vector3(-12.5f, 0.46f, 3.56f);
    }

    // Update is called once per frame
    void Update()
    {
        // Movement, animator updates and all checks freeze while the game is over, won or paused;
        // this check does not stop coroutines already started.
        if (GameManager.game.over == false && GameManager.game.win == false && GameManager.game.pause == false)
        {
            anim.SetBool("walk", walk);
            anim.SetBool("caught", caught);
            animSignal.SetBool("warn", warn);
            if (caught == false && warn == false)
            {
                // The warning starts once on entering the band; warn stays true until KeepWalking
                // clears it, by which time x is past 0 and the band can't retrigger.
                if(transform.position.x >= -3 && transform.position.x <= 0)
                {
                    warn = true;
                    Warning();
                }
            }
            if (walk == true && caught == false)
            {
                transform.Translate(Vector3.right * speed * Time.deltaTime);
            }
            // stop latches so the halt at x 0 fires once per lap; RepositionBoss clears it after
            // the reset.
            if (stop == false)
            {
                if (transform.position.x >= 0)
                {
                    walk = false;
                    stop = true;
                    keepWalking = StartCoroutine(KeepWalking());
                }
            }
            // A non-null reposition blocks a second reset coroutine from starting while the first
            // one is still waiting.
            if(transform.position.x >= 12.5f && reposition == null)
            {
                reposition = StartCoroutine(RepositionBoss());
            }
            // Being caught needs the boss standing still (walk false) while play is true; stopping
            // keepWalking means walk never returns to true, so the boss stays put.
            if (caught == false && walk == false && GameManager.game.play == true)
            {
                caught = true;
                warn = false;
                StopCoroutine(keepWalking);
                BeenCaught();
            }
        }
    }

    void Warning()
    {
        warn = true;
        StartCoroutine(LoopWarnSound());
    }

    /// <summary>
    /// Each call waits 0.5 s, plays once, then starts a new copy while warn is true and the game
    /// isn't won; the check comes after the sound, so one last sound still plays after warn clears.
    /// </summary>
    IEnumerator LoopWarnSound()
    {
        yield return new WaitForSeconds(0.5f);
        sound.sd.PlayWarnSd();
        if (warn == true && GameManager.game.win == false)
        {
            StartCoroutine(LoopWarnSound());
        }
    }

    /// <summary>
    /// Waits 0.3 s before jumping to startpos and 0.2 s more before clearing stop, so the next lap
    /// can halt at x 0 again.
    /// </summary>
    IEnumerator RepositionBoss()
    {
        yield return new WaitForSeconds(0.3f);
        transform.position = startpos;
        yield return new WaitForSeconds(0.2f);
        stop = false;
        reposition = null;
    }

    /// <summary>
    /// Started at the halt: walking resumes after 4.5 s, and warn clears 0.2 s later, which ends
    /// the sound loop.
    /// </summary>
    IEnumerator KeepWalking()
    {
        yield return new WaitForSeconds(4.5f);
        walk = true;
        yield return new WaitForSeconds(0.2f);
        warn = false;
    }

    void BeenCaught()
    {
        sound.sd.PlayAngrySd();
        angryObs.SetActive(true);
        GameManager.game.CloseAllUI();
    }
}
