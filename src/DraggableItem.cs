/*
 * Lets the player drag this object with the mouse; releasing snaps it back to where it started.
 * Touching a collider whose name contains "cup" also snaps it back and passes the object to
 * chocosc.MakeDrink.
 */
using UnityEngine;

public class DraggableItem : MonoBehaviour
{
    private chocosc ChocoSC;
    private bool dragging = false;
    private float distance;
    private Vector3 pos;

    // Start is called before the first frame update
    void Start()
    {
        pos = transform.position;
        ChocoSC = GameObject.Find("chocoUI").GetComponent<chocosc>();
    }

    // Update is called once per frame
    void Update()
    {
        if (dragging)
        {
            Ray rayito = Camera.main.ScreenPointToRay(Input.mousePosition);
            Vector2 newPoint = rayito.GetPoint(distance);
            transform.position = newPoint;
        }
    }

    void OnMouseDown()
    {
        // Distance is taken once at the press, and Update samples the mouse ray at that distance;
        // both positions convert to Vector2, so z is ignored.
        distance = Vector2.Distance(transform.position, Camera.main.transform.position);
        dragging = true;
        // Grabbing any item removes the hint arrows early.
        ChocoSC.DestroyArrow();
    }

    void OnMouseUp()
    {
        dragging = false;
        transform.position = pos;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name.Contains("cup"))
        {
            dragging = false;
            transform.position = pos;
            ChocoSC.MakeDrink(gameObject);
        }
    }
}
