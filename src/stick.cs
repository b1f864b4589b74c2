/*
 * Makes an object follow the pointer while held. Each press tells the lipsc on "lipUI" to remove
 * its arrow and may apply the balm piece. The balm is applied only on a press that follows a
 * release made while ready was true.
 */
using UnityEngine;
using UnityEngine.UI;

public class stick : MonoBehaviour
{
    lipsc LipSC;

    public bool ready;
    public bool paint;
    bool dragging;
    float distance;
    public GameObject piece;
    // Start is called before the first frame update
    void Start()
    {
        LipSC = GameObject.Find("lipUI").GetComponent<lipsc>();
    }

    // Update is called once per frame
    void Update()
    {
        if (dragging)
        {
            Ray rayPoint = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Converting to Vector2 drops the ray point's z, so the object is placed at z = 0.
            Vector2 rayPoints = rayPoint.GetPoint(distance);
            transform.position = rayPoints;
        }
    }

    private void OnMouseDown()
    {
        // Vector2.Distance ignores z, so only the x and y gap to the camera sets the ray depth.
        distance = Vector2.Distance(transform.position, Camera.main.transform.position);
        dragging = true;
        LipSC.DestroyArrow();
        if (paint && ready)
        {
                LipSC.ApplyBalm(piece);
        }
    }
    private void OnMouseUp()
    {
        dragging = false;
        // paint copies ready at release time, which arms ApplyBalm for the next press.
        if (ready)
        {
            paint = true;
        }
        else
        {
            paint = false;
        }
    }
}
