using UnityEngine;

/// <summary>
/// A kid in the ball mini-game; tapball reports a ball that reaches it.
/// </summary>
public class kid : MonoBehaviour
{
    private Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void BeenHit()
    {
        // A trigger, so the hit reaction plays once per ball.
        anim.SetTrigger("hit");
    }
}
