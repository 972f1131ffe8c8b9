using UnityEngine;
using System.Collections;

/// <summary>
/// World scores, fetched from the score server and shown in the pause menu.
/// </summary>
public class Highscore1 : MonoBehaviour {
	public string url = "http://localhost:5080/";
	public int ss; //1: show the world scores
	private WWW scores;

	public void GetOnlineScore () {
		StartCoroutine(LoadScores());
	}
	IEnumerator LoadScores () {
		scores = new WWW(url);
		yield return scores;
	}
	public void OnGUI () {
		if(ss == 1 && Time.timeScale == 0)
			GUI.Label(new Rect(10, 10, 400, 400), scores.error ?? scores.text);
	}
}
