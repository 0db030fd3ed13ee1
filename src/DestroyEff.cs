/*
 * Destroys its own GameObject after time seconds, or as soon as it is disabled, whichever comes
 * first.
 */
using UnityEngine;
using System.Collections;

public class DestroyEff : MonoBehaviour {

    public float time = 3f;
	void Start () {
        StartCoroutine(destroy());
	}

    private IEnumerator destroy() {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }

   
    void OnDisable(){
        Destroy(gameObject);
    }
}
