/*
 * Scrolls a sprite endlessly at half the game speed, chaining a clone behind it and swapping the
 * two once the leader is a full width off screen.
 */
using UnityEngine;

public class Background : MonoBehaviour {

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

		speed = Game.speed/2;
		bgs[0].localPosition += new Vector3(speed,0,0);
		// Overlaps by two pixels to hide the seam.
		bgs[1].localPosition = bgs[0].localPosition + new Vector3(spritWidth -2,0,0);
		if(bgs[0].localPosition.x < -spritWidth)
		{
			Transform t = bgs[0];
			bgs[0]= bgs[1];
			bgs[1] = t;
		}
	}
}
