/*
 * Scrolls a sprite endlessly at the full game speed, with the same clone-and-swap scheme as the
 * background layer.
 */
using UnityEngine;

public class Foreground : MonoBehaviour {


	public Transform bg;
	Transform bg2;
	int spritWidth;

	public float speed;

	Transform[] bgs = new Transform[2];
	void Start () {
		spritWidth = bg.GetComponent<UISprite>().width;

		bg2 = Instantiate(bg) as Transform;
		bg2.transform.parent = transform;
		bg2.transform.localScale = Vector3.one;
		bgs.SetValue(bg, 0);
		bgs.SetValue(bg2, 1);
	}
	
	// Update is called once per frame
	void Update () {
		
		speed = Game.speed;
		bgs[0].localPosition += new Vector3(speed,0,0);
		bgs[1].localPosition = bgs[0].localPosition + new Vector3(spritWidth -2,0,0);
		// Speed is negative, so the strip moves left; once the leader is one width past zero, the
		// clone becomes the leader.
		if(bgs[0].localPosition.x < -spritWidth)
		{
			Transform t = bgs[0];
			bgs[0]= bgs[1];
			bgs[1] = t;
		}
	}
}
