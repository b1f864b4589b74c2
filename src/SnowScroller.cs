/*
 * Scrolls a RawImage texture vertically by adding 0.001 to its UV y offset every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SnowScroller : MonoBehaviour
{
    RawImage img;
    float speed;

    private void Start()
    {
        img = this.GetComponent<RawImage>();
    }

    void Update()
    {
        speed += 0.001f;
        img.uvRect = new Rect(0, speed, 1, 1);
    }
}
