/*
 * Plays an experience-gain animation, spawns resource effects at this object's position, and lets
 * a coroutine hide the object once the spawn has happened.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class UpgradeExpControl : MonoBehaviour
{
    private Animator anim_exp;
    bool isEnd;

    void Awake()
    {
        this.anim_exp = GetComponent<Animator>();
    }

    public void setAction()
    {
        this.isEnd = false;
        this.anim_exp.SetTrigger("addExp");
    }

    public void showExpPoint()
    {
        GetResControl.instance.createRes(5, this.transform.position, 10);
        this.isEnd = true;
    }

    /// <summary>
    /// Checks every frame until showExpPoint sets isEnd; setAction clears it again for the next
    /// run.
    /// </summary>
    public IEnumerator close()
    {
        while (!this.isEnd)
        {
            yield return new WaitForEndOfFrame();
        }
        this.gameObject.SetActive(false);
    }

}
