/*
 * Animates the girl and the boy. A coroutine that restarts itself picks a pose at random, holds it
 * 2.5 seconds, then idles 2.5 seconds. Update copies the pose flags to both animators each frame.
 * GetCaught ends the cycle and switches both animators to caught.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class girlAni : MonoBehaviour 
{
    public GameObject coffee;
	public Animator anim , boyAnim;

    private bool fone, love, drink, skate, slide, caught ;

    private void Start()
    {
        StartCoroutine(SwitchAnimate());
    }

    // Update is called once per frame
    void Update ()
    {
        // Once caught, the pose parameters are no longer pushed and keep their last values; only
        // caught still is.
        if (!caught)
        {           
            anim.SetBool("love", love);
            anim.SetBool("fone", fone);
            anim.SetBool("skate", skate);
            anim.SetBool("drink", drink);
            anim.SetBool("slide", slide);
            boyAnim.SetBool("love", love);
        }

        anim.SetBool("caught", caught);
        boyAnim.SetBool("caught", caught);
    }

    IEnumerator SwitchAnimate()
    {
        // The integer Range excludes 6, so r runs from 0 to 5. A 5 matches no branch, giving a
        // cycle with no pose.
        int r = Random.Range(0, 6);
        if (r == 0)
        {
            love = true;
        }
        if (r == 1)
        {
            slide = true;
        }
        if (r == 2)
        {
            fone = true;
        }
        if (r == 3)
        {
            skate = true;
        }
        if (r == 4)
        {
            drink = true;
            coffee.SetActive(true);
        }

        yield return new WaitForSeconds(2.5f);
        coffee.SetActive(false);

        love = false;
        fone = false;
        slide = false;
        drink = false;
        skate = false;

        yield return new WaitForSeconds(2.5f);

        // Starts a fresh coroutine rather than looping; StopAllCoroutines in GetCaught ends the
        // chain.
        StartCoroutine(SwitchAnimate());
    }

    public void GetCaught()
    {
        caught = true;
        coffee.SetActive(false);
        StopAllCoroutines();
    }
}
