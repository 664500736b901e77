/*
 * Answers a new-game overwrite warning: NewGame hides this dialog and the cursor, resumes time,
 * shows the title and starts the intro animator, while NoNewGame resumes time and loads level 0.
 */
using UnityEngine;

public class OverwriteWarningNewGame : MonoBehaviour {
	public GameObject title;
	public void NewGame () {
		gameObject.SetActive (false);
		Cursor.visible = false;  
		Time.timeScale = 1f;
		if(title){
			title.SetActive(true);
		}
		GameObject introS = GameObject.Find("IntroSequence");
		if(introS){introS.GetComponent<Animator>().enabled = true;}
	}
	public void NoNewGame(){
    	Time.timeScale = 1f;
		LoadingSceneScript.ResetScene();
		PersistentScript.LoadTheLevel (0);
	}
}
