/*
 * Shows or hides a tutorial box by playing its in or out animation. Out and OutRev are coroutines
 * that deactivate the object 0.2 seconds after their animation starts, so they must be run with
 * StartCoroutine.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TutBoxScript : MonoBehaviour
{
    public virtual void In()
    {
        gameObject.SetActive(true);
        animation.Play("box anim in");
    }
    public virtual IEnumerator Out()
    {
        animation.Play("box anim out");
        yield return new WaitForSeconds(0.2f);
        gameObject.SetActive(false);
    }
    public virtual void InRev()
    {
        gameObject.SetActive(true);
        animation.Play("box anim in rev");
    }
    public virtual IEnumerator OutRev()
    {
        animation.Play("box anim out rev");
        yield return new WaitForSeconds(0.2f);
        gameObject.SetActive(false);
    }
}
