using UnityEngine;

public class UI_platform : MonoBehaviour {

	public UISprite btn_start;
	public UISprite btn_score;

	// Use this for initialization
	void Start () {
		btn_score.enabled = false;
		// Fixes the start button at y -168 and hides the score button on load.
		btn_start.transform.localPosition = new Vector3(0, -168, 0);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
