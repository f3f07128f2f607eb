/*
 * Controls the player character: a tap sets an upward velocity, gravity pulls it down each frame,
 * and trigger contacts report a crash or a collected coin to Game by message.
 */
using UnityEngine;

public class Magbi : MonoBehaviour {
	
	UISprite sprite;
	UISpriteAnimation anim;

	Vector3 jumpSpeed = new Vector3(0,16,0);
	Vector3 g = new Vector3(0, -0.9f,0);
	Vector3 v;

	/// <summary>
	/// Allows a double jump; the count is refilled only on landing at y -140.
	/// </summary>
	int jumpTimes = 2;
	
	// Use this for initialization
	void Start () {
		sprite = GetComponent<UISprite>();
		anim = GetComponent<UISpriteAnimation>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0) && jumpTimes >0)
		{
			jumpTimes--;
			SoundManager.PlaySFX("GH_Miss5");
			v = jumpSpeed;
			if(jumpTimes == 1)
			{
				sprite.spriteName = "jump1";
			}
			else 
			{
				sprite.spriteName = "jump2";
			}
		}
		// At 16 up and 0.9 down per frame, a jump peaks after about 18 frames.
		v += g;
		transform.localPosition += v;
		
		if (transform.localPosition.y < -140)
		{
			jumpTimes = 2;
			anim.enabled = true;
			transform.localPosition = new Vector3(transform.localPosition.x, -140,0 );
		}
		else 
		{
			anim.enabled = false;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("co") && Game.isStart)
		{
			SoundManager.PlaySFX("GH_HeavyPunch");
			SendMessageUpwards("gameover");
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("coin") && Game.isStart)
		{
			SoundManager.PlaySFX("sound1");
			SendMessageUpwards("addcoin");
		}
	}
}
