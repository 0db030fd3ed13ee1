using UnityEngine;
using System.Collections;

/// <summary>
/// Hides its object two seconds after Start. Start runs once per component, so enabling the object
/// again does not restart the timer.
/// </summary>
public class AutoCloseGameObject : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(cutTime());
    }

    public IEnumerator cutTime()
    {
        yield return new WaitForSeconds(2);
        this.gameObject.SetActive(false);
    }
}
