/*
 * Pressing sets heartsc's tap flag true and releasing sets it false, and each change calls
 * FlirtBoy.
 */
using UnityEngine;
using UnityEngine.UI;

public class tapgirl : MonoBehaviour
{
    heartsc HeartSC;
    void Start()
    {
        HeartSC = GameObject.Find("heartUI").GetComponent<heartsc>();
    }

    private void OnMouseDown()
    {
        HeartSC.tap = true;
        HeartSC.FlirtBoy();
    }

    private void OnMouseUp()
    {
        HeartSC.tap = false;
        HeartSC.FlirtBoy();
    }
}
