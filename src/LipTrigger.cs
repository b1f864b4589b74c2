/*
 * Child trigger of a lipstick that tells the parent's stick component when it overlaps a piece.
 * Any collider whose name contains a lowercase "p" marks the stick ready and becomes its piece.
 * Leaving such a collider clears ready but keeps the last piece.
 */
using UnityEngine;

public class LipTrigger : MonoBehaviour
{
    private GameObject lipstick;

    // Use this for initialization
    void Start()
    {
        lipstick = transform.parent.gameObject;
    }


    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name.Contains("p"))
        {
            lipstick.GetComponent<stick>().ready = true;
            lipstick.GetComponent<stick>().piece = col.gameObject;
        }
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.name.Contains("p"))
        {
            lipstick.GetComponent<stick>().ready = true;
            lipstick.GetComponent<stick>().piece = col.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.name.Contains("p"))
        {
            lipstick.GetComponent<stick>().ready = false;
        }
    }
}
