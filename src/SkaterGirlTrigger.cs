/*
 * Passes the skater's 2D trigger contacts to the skatesc on "skateUI", telling obstacle hits from
 * obstacle passes by the collider's name.
 */
using UnityEngine;

public class SkaterGirlTrigger : MonoBehaviour
{
    skatesc SkateSC;

    void Start()
    {
        SkateSC = GameObject.Find("skateUI").GetComponent<skatesc>();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name.Contains("hit"))
        {
            // Hides the second child of the hit collider's parent before the hit is reported.
            col.transform.parent.GetChild(1).gameObject.SetActive(false);
            SkateSC.BeenHit();
        }
        if (col.name.Contains("pass"))
        {
            SkateSC.PassObtacles();
        }
    }


}
