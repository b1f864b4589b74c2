/*
 * When the ball touches a collider whose name contains "kid", it hits that collider's parent kid
 * and counts a throw on "ballUI".
 */
using UnityEngine;
using UnityEngine.UI;

public class tapball : MonoBehaviour
{
    ballsc BallSC;
    void Start()
    {
        BallSC = GameObject.Find("ballUI").GetComponent<ballsc>();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name.Contains("kid"))
        {
            col.transform.parent.GetComponent<kid>().BeenHit();
            BallSC.CountThrow();
        }

    }

}
