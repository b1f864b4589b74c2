/*
 * Runs a three-step panel where items are dragged onto the cup. Each drop calls MakeDrink, which
 * disables that item's collider, advances step and plays a timed sequence in NextStep. Finishing
 * step 1 enables cream's collider and step 2 enables disc's, which sets the order of later drops.
 * Step 3 completes mission 3 with a time-based score. step drives the cup animator each frame
 * until done, while timems counts elapsed time; the hint arrows go after 4 s or on the first grab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class chocosc : MonoBehaviour
{
    private AudioSource poursd;
    private GameObject clearText;
    private GameObject closeBtn;
    private GameObject disc;
    private GameObject cream;
    private GameObject arrows;
    private Animator closeAnim;
    private Animator cupAnim;
    private bool done;
    private int step;

    // Start is called before the first frame update
    void Start()
    {
        poursd = GetComponent<AudioSource>();
        clearText = transform.GetChild(2).gameObject;
        closeBtn = transform.GetChild(3).gameObject;
        closeAnim = closeBtn.GetComponent<Animator>();
        closeBtn.GetComponent<Button>().onClick.AddListener(CloseChocoUI);
        cupAnim = transform.GetChild(0).GetChild(0).GetChild(4).GetComponent<Animator>();
        disc = transform.GetChild(0).GetChild(0).GetChild(1).gameObject;
        cream = transform.GetChild(0).GetChild(0).GetChild(2).gameObject;
        arrows = transform.GetChild(0).GetChild(2).gameObject;
        Destroy(arrows, 4f);
    }

    // Update is called once per frame
    void Update()
    {
        closeAnim.SetBool("done", done);
        if (done == false)
        {
            GameManager.game.timems += Time.deltaTime;
            cupAnim.SetInteger("step", step);
        }
    }

    public void DestroyArrow()
    {
        // arrows may already be gone from the 4 s timer; Unity's bool check is then false, so
        // Destroy isn't repeated.
        if (arrows)
            Destroy(arrows);
    }

    public void MakeDrink(GameObject obj)
    {
        sound.sd.PlayPopSd();
        // Disabling the collider at once keeps a repeat trigger from the same item from counting
        // as another step.
        obj.GetComponent<BoxCollider2D>().enabled = false;
        step += 1;
        StartCoroutine(NextStep(obj));
    }

    /// <summary>
    /// step is re-read after each wait. For example, at step 1 the item hides, the pour sound
    /// starts at 0.5 s, and at 2 s the item reappears and cream is enabled.
    /// </summary>
    IEnumerator NextStep(GameObject obj)
    {
        if(step == 1 || step == 2)
        {
            obj.GetComponent<Image>().enabled = false;
        }
        if (step == 3)
        {
            // At step 3 only child 2 of the item is hidden, and nothing shows it again.
            obj.transform.GetChild(2).gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.5f);
        if (step == 1)
        {
            poursd.Play();
        }
        if(step == 2)
        {
            sound.sd.PlayCreamSd();
        }
        yield return new WaitForSeconds(1.5f);
        if (step == 1)
        {
            obj.GetComponent<Image>().enabled = true;
            cream.GetComponent<BoxCollider2D>().enabled = true;
            poursd.Stop();
        }
        if (step == 2)
        {
            obj.GetComponent<Image>().enabled = true;
            disc.GetComponent<BoxCollider2D>().enabled = true;
        }
        if (step == 3)
        {
            Invoke("DoneMakeDrink", 0.5f);
        }
    }

    void DoneMakeDrink()
    {
        sound.sd.PlayClearSd();
        clearText.SetActive(true);
        done = true;
        GameManager.game.mission[3] = true;
        GameManager.game.SetMissionButtons();
        // Same scoring as the other panels: dscore over elapsed seconds, truncated by the int
        // cast.
        GameManager.game.score += (int)(GameManager.game.dscore / GameManager.game.timems);
        GameManager.game.SetScore();
    }

    void CloseChocoUI()
    {
        sound.sd.PlayClick();
        // Clears the shared timer and play flag before the win check runs.
        GameManager.game.timems = 0;
        GameManager.game.play = false;
        GameManager.game.CheckWinGame();
        Destroy(gameObject);
    }
}
