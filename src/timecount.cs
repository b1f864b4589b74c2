/*
 * Counts down the shared game time once ticking is enabled one second after start. It shows the
 * time as mm:ss and, at zero, stops ticking, marks the game over and closes all UIs. The guide
 * panel's close button turns ticking back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class timecount : MonoBehaviour
{
    public GameObject guide;
    GameObject guideUI;
    public GameObject canvas2;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        GameManager.game.timetick = true;

    }
    void Update()
    {
        if(GameManager.game.timetick && GameManager.game.gametime >0)
        {
            GameManager.game.gametime -= Time.deltaTime;
            SetTime(GameManager.game.gametime);
           
        }
    }
    void SetTime(float time)
    {
        // For example, 125.7 seconds gives 2 minutes and 5 seconds and displays "02:05".
        int minute = Mathf.FloorToInt(time / 60);
        int second = Mathf.FloorToInt(time % 60);

        if (second == 60)
        {
            second = 0;
            minute -= 1;
        }

        transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = minute.ToString("00") + ":" + second.ToString("00");

        // The last subtraction can push the time below zero, so the text is forced to "00:00". The
        // Update guard then stops further ticks, so this runs once.
        if(time <= 0)
        {
            GameManager.game.timetick = false;
            transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "00:00";
            GameManager.game.over = true;
            GameManager.game.CloseAllUI();
        }
    }

    public void ShowGuide()
    {
        guideUI = Instantiate(guide, canvas2.transform);
        // The close button is expected at a fixed child path in the guide prefab.
        guideUI.transform.GetChild(0).GetChild(3).GetComponent<Button>().onClick.AddListener(CloseGuideUI);
    }

    void CloseGuideUI()
    {
        sound.sd.PlayClick();
        GameManager.game.timetick = true;
        Destroy(guideUI);
    }
}
