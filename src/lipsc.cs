/*
 * Lip makeup mini-game panel. Each balm piece applied becomes fully opaque and loses its collider,
 * so it can't count twice, and a short-lived effect spawns at its spot. After the fourteenth
 * piece, mission 5 is completed and scored from the time spent. Closing resets the shared timer,
 * clears play and checks for a win. The hint arrows are removed after two seconds, or earlier by
 * DestroyArrow.
 */
using UnityEngine;
using UnityEngine.UI;

public class lipsc : MonoBehaviour
{
    public GameObject lipef;
    private GameObject clearText, closeBtn, arrows  ;
    private Animator closeAnim;
    private bool done;
    private int count;
    private Color lipp;

    // Use this for initialization
    void Start()
    {
        clearText = transform.GetChild(2).gameObject;

        closeBtn = transform.GetChild(3).gameObject;
        closeAnim = closeBtn.GetComponent<Animator>();
        closeBtn.GetComponent<Button>().onClick.AddListener(CloseLipUI);

        arrows = transform.GetChild(0).GetChild(3).gameObject;
        // DestroyArrow may run before or after this timer; its null check covers arrows that are
        // already gone.
        Destroy(arrows, 2.0f);
    }

    // Update is called once per frame
    void Update()
    {
        closeAnim.SetBool("done", done);

        if(!done)
        {
            // The timer stops once done, so the award uses time to completion.
            GameManager.game.timems += Time.deltaTime;           
        }
    }

    public void DestroyArrow()
    {
        if(arrows)
        {
            Destroy(arrows);
        }
    }

    public void ApplyBalm(GameObject obj)
    {
        sound.sd.PlayPopSd();

        obj.GetComponent<BoxCollider2D>().enabled = false;
        lipp = obj.GetComponent<Image>().color;
        lipp.a = 1;
        obj.GetComponent<Image>().color = lipp;

        count++;
        GameObject ef = Instantiate(lipef, transform.GetChild(0).transform);
        ef.transform.position = obj.transform.position;
        Destroy(ef, 0.3f);

        // count is incremented first, so the fourteenth call is the first to reach count 14 and
        // schedules completion half a second later.
        if (count > 13)
        {
            Invoke("DoneLipMakeup", 0.5f);
        }
    }  

    private void DoneLipMakeup()
    {
        sound.sd.PlayClearSd();
        clearText.SetActive(true);
        done = true;
        GameManager.game.mission[5] = true;
        GameManager.game.SetMissionButtons();
        // Same award rule as the heart panel: dscore over seconds spent, truncated to int.
        GameManager.game.score += (int)(GameManager.game.dscore / GameManager.game.timems);
        GameManager.game.SetScore();
    }

    private void CloseLipUI()
    {
        sound.sd.PlayClick();
        GameManager.game.timems = 0;
        GameManager.game.play = false;
        GameManager.game.CheckWinGame();
        Destroy(gameObject);
    }
}
