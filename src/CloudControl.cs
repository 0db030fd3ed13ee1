/*
 * Runs the end of the cloud transition. When the movement finishes, it waits for the frame to end
 * and closes the shop info view if the shared static flag was set. It then loads the shop info HUD
 * additively and clears the clouds.
 */
using UnityEngine;
using System.Collections;

public class CloudControl : MonoBehaviour {

    public static bool isJumpShop = false;

    public void disableGameObject() {
        gameObject.SetActive(false);
    }

    public void isMoveDone() {
        StartCoroutine(logic());
    }
	
    private IEnumerator logic() {
        yield return new WaitForEndOfFrame();
        if (isJumpShop)
        {
            ShopInforControl.instance.close();
            // Reset so that later transitions do not close the view again.
            isJumpShop = false;
        }
        LoadLevel.loadSceneAdd(LoadLevel.SceneName.ShopInforHUD.ToString ());
        TipsManager.instance.outCloud();
    }

}
