using UnityEngine;

public class ScoreScript : MonoBehaviour {

	public static int scoreCount;

	void Start () {
		// scoreCount is static, so it survives a scene reload and has to be cleared here.
		scoreCount = 0;
	}

	void Update () {
		guiText.text = scoreCount.ToString();
	}
}
