using UnityEngine;

/// <summary>
/// Saves the best score whenever a scene is loaded through DoTransitionTo.
/// </summary>
public class FinishTransition : MonoBehaviour {

	static FinishTransition ft;

	void Start(){
		ft = this;
	}


	/// <summary>
	/// There is probably a better way of doing this.
	/// </summary>
	static void SetScores(){

		// HiScoreLabel reads this same key, so both must match.
		if(PlayerPrefs.HasKey("DubaiHiScore")){
			St.Log ("PlayerPrefs DubaiHiScore EXISTS!");
			
			// Only a strictly higher score overwrites; an equal score keeps the stored value.
			if(PlayerPrefs.GetInt("DubaiHiScore", 0) < ScoreScript.scoreCount){		
				St.Log ("PlayerPrefs IS LOWER THAN ScoreScript.scoreCount!");
				PlayerPrefs.SetInt("DubaiHiScore", ScoreScript.scoreCount);
			}
			else{
				St.Log ("Else?? "+PlayerPrefs.GetInt("DubaiHiScore", 0));
			}
			
		}
		else{
			St.Log ("PlayerPrefs DubaiHiScore DOESNT EXIST!!");
			//both instances define a new highscore as the player has never played before (first time playing).
			PlayerPrefs.SetInt("DubaiHiScore", ScoreScript.scoreCount);
		}	
		
	}

	public static void DoTransitionTo(string _str){

		// The score is saved before the scene changes.
		SetScores();
		
		Application.LoadLevel(_str);

	}

	public static void DoTransitionTo(int _i){
		SetScores();
		
		Application.LoadLevel(_i);
	}


}
