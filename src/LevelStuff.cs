using UnityEngine;

/// <summary>
/// Level state on KeepThis, kept when a level loads so the level count and settings carry over.
/// The best level and the player's name are saved in PlayerPrefs.
/// </summary>
public class LevelStuff : MonoBehaviour {
	public int LevelCount = 1;
	public int ScoreNeeded = 50; //target score of each centipede
	public int mess = 1; //1: the score shows
	public int messy;
	public int myVariable; //best level saved
	public int myVariableNew;
	public string stringToEdit = ""; //player's name
	public int sco;

	public void Awake () {
		DontDestroyOnLoad(gameObject);
		myVariable = PlayerPrefs.GetInt("Best");
		stringToEdit = PlayerPrefs.GetString("Name");
	}
	public void namer () {
		PlayerPrefs.SetString("Name", stringToEdit);
	}
	public void Scoring () {
		if(sco == 1){
			myVariable = myVariableNew;
			PlayerPrefs.SetInt("Best", myVariable);
		}
		sco = 0;
	}
	public void ClearHS () {
		myVariable = 0;
		PlayerPrefs.DeleteKey("Best");
	}
}
