/*
 * Waits until the end of the first frame, then loads the "Start" scene.
 */
using UnityEngine;
using System.Collections;

public class Bootstrap : MonoBehaviour {
	void Start () {
		StartCoroutine(init());
	}

	/**
	 * 初始化之后进行场景跳转
	 * */
	private IEnumerator init(){
		yield return new WaitForEndOfFrame();
		LoadLevel.loadNewScene("Start");
	}
}
