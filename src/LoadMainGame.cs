/*
 * Waits 1.5 seconds after the scene starts, then begins loading the "Main" scene in the
 * background.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using UnityEngine.UI;
using System.Collections.Generic;

public class LoadMainGame : MonoBehaviour {

	void Start () {
		StartCoroutine(LoadGame());
	}
	
	private IEnumerator LoadGame() {
		yield return new WaitForSeconds (1.5f);
		// The load is started but not yielded on, so the coroutine ends as soon as loading begins.
		Application.LoadLevelAsync ("Main");
	}

}
