/*
 * Runs each round: it holds the static speed and isStart that the scrolling layers, obstacles and
 * player read, and it spawns pooled obstacles while a round is live. The player reports hits and
 * coins through the gameover and addcoin messages. gameover stops the scrolling, picks a cup,
 * saves the best score and may post it to the leaderboard, whose reply redraws the score list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour {

	public Transform bg;
	public Transform obs;
	public Transform magbi;
	public UILabel txt_curr;
	public UILabel txt_best;
	public UILabel txt_score;
	
	public UILabel txt_curr2;
	public UILabel txt_best2;
	public UISprite prize;
	public UISprite die_title;
	public UISprite fbConnect;
	public UISprite fbShare;
	
	public UISprite btn_ad;
	public UISprite btn_sound;
	public GameObject white;
	public GameObject[] pages;
	public static bool isStart ;
	
	public static float speed;
	
	/// <summary>
	/// Spawn spacing in scrolled units: time gains -speed each frame, so at speed -9 a spawn comes
	/// every 76 frames, and the 200 head start cuts the first gap to 54.
	/// </summary>
	float intervalTime = 680f;
	float time;
	float move = -9.0f;
	int curr;
	int best;
	long fbScore;
	void Start () {
		// Until a round starts, Update returns early, so the layers keep scrolling at this speed
		// behind the menu.
		speed = move;
		time = 200;
		SoundManager.PlayBGM("Metropo", true);
		
		txt_best.text = "BEST:" + PlayerPrefs.GetInt("best");
		
		fbConnect.enabled = false;
		FacebookManager.Init(() =>
		                     {
			if (FacebookManager.IsLoggedIn)
			{
				Umeng.Analytics.Event("game", "fbLoggedInSuccessed");
				fbGetAllScores();
			}
			else 
			{
				fbConnect.enabled = true;
			}
		});
		
		btn_ad.enabled = false;
		AdMobCombo.Instance.ShowBanner();
		
		print("GetDeviceInfo: ["+Umeng.Analytics.GetDeviceInfo() + "]");
		
	}

	void playgame()
	{
		Umeng.GA.StartLevel("game");
		showPage();
		isStart = true;
		txt_curr.enabled = true;
		curr = 0;
		txt_curr.text = curr.ToString();
		best = PlayerPrefs.GetInt("best");
		txt_best.text = "BEST:"+best;
		GameObject[] curs = GameObject.FindGameObjectsWithTag("ob");
		foreach(GameObject g in curs)
		{
			Destroy(g);
		}
		
		
	}

	public void showLeaderboard()
	{
		Umeng.Analytics.Event("game", "leaderboard");
		GameCenter.ShowLeaderboard();
	}

	public void sound()
	{
		Umeng.Analytics.Event("game", "sound");
		SoundManager.Pause(!SoundManager.isPause);
		if (SoundManager.isPause)
		{
			btn_sound.GetComponent<UIButton>().normalSprite = "music2";
		}
		else 
		{
			
			btn_sound.GetComponent<UIButton>().normalSprite = "music1";
			
		}
	}

	public void blockAd()
	{
		Umeng.Analytics.Event("game", "blockAd");
		IAPCombo.Instance.purchaseNonconsumableProduct("com.elvivia.Magbi.removeAds", (bool success) =>
		                                               {
			if (success)
			{
				Umeng.Analytics.Event("game", "blockAdSuccessed");
				AdMobCombo.Instance.HideBanner();
				PlayerPrefs.SetString("ad","true");
				btn_ad.enabled = false;
				
				Umeng.GA.Pay(1.0, Umeng.GA.PaySource.AppStore, 1.0);
			}
		});
	}

	public void fbLogin()
	{

		Umeng.Analytics.Event("game", "fbLoggedIn");
		FacebookManager.Login((result) => {
			if (FacebookManager.IsLoggedIn)
			{
				Umeng.Analytics.Event("game", "fbLoggedInSuccessed");
				playgame();
				fbGetAllScores();
			}
		});
	}

    public void fbPostScore(int score)
    {
        FacebookManager.PostUserScores (score, 
                                        (result) => {
            if (result.Text == "true")
            {
                fbGetAllScores();
            }
        });
    }

	
	public void fbGetAllScores()
	{
		FacebookManager.GetAppScores ((result) => {
            IDictionary data = Facebook.MiniJSON.Json.Deserialize (result.Text) as IDictionary;
			Debug.Log(result.Text);
			// A failed request or a reply without a data list leaves the board as it is.
			if (data != null && data["data"] is IList)
			{
				txt_score.text = string.Empty;
				IList scores = (IList)data["data"];
				
				foreach (IDictionary score in scores) {
					IDictionary user = (IDictionary)score["user"];
					// The player's own row is tinted with colour markup, and their score is kept
					// in fbScore for gameover to compare against.
					if (user["id"].ToString() == FacebookManager.UserId)
					{
						fbScore = (long)score["score"];
						txt_score.text += "[99ff00]"+ (string.Format("{0}: {1}",user["name"], score["score"])).ToUpper()+"[-]"+"\n";
					}
					else {
						txt_score.text += (string.Format("{0}: {1}",user["name"], score["score"])).ToUpper()+"\n";
					}
				}
			}
		});
	}
	
	public void fbFeed()
	{
		Umeng.Analytics.Event("game", "fbFeed");
						
		FacebookManager.Feed
		((result) => {
			if (string.IsNullOrEmpty(result.Error))
			{
				Umeng.Analytics.Event("game", "fbFeedSuccess");
			}
		},
		 "https://itunes.apple.com/app/id836374390",
			"Super Magbi","",
			"Friends! I got score "+curr+". Come and play this fun and addictive game."
		 );

	}
	
	void Update () {
		// background
		bg.transform.localPosition += (Vector3.zero - bg.transform.localPosition) * 1.6f;
		if (!isStart)
		{
			return;
		}

		// Speed grows with score by one unit per 100 points: 100 points gives -10, and the -12 cap
		// is reached at 300.
		speed = move - ((float)curr / 100);
		
		if (speed < -12)
		{
			speed = -12;
		}

		// speed is negative, so time counts distance travelled, and spawns stay evenly spaced even
		// as the game speeds up.
		time -= speed;
		
		if (time > intervalTime)
		{
			time = 0;
			
			GameObject ob = GameObjectPool.Instantiate("ob");
			
			ob.transform.parent = obs;
			ob.transform.localScale = Vector3.one;
			int op =0;
			
			// About 30% of obstacles sit low, at y -45 to 14, and the rest at 75 to 145, since the
			// integer Range excludes its upper bound.
			if (Random.value < 0.3f) 
			{
				op = Random.Range(-45, 15);				
			}
			else 
			{
				op = Random.Range(75, 146);
			}
			
			ob.transform.localPosition = new Vector3(660f, op, 0);
			
		}
	}

	public void startgame()
	{
		Umeng.Analytics.Event("game", "startgame");
		playgame();
	}
	
	void gameover()
	{
		Umeng.GA.FailLevel("game");
		showPage("UI_die");
		isStart = false;
		fbShare.gameObject.SetActive(FacebookManager.IsLoggedIn);
		txt_curr.enabled = false;
		speed = 0;
		// Cup sprite chosen by score bands with upper limits 5, 10, 20, 35, 60 and 100; a score of
		// 100 or more gets the last one.
		if(curr < 5)
		{
			prize.spriteName = "cup-stn";
		}
		else if(curr<10)
		{
			prize.spriteName = "cup-iron";
		}	
		else if(curr<20)
		{
			prize.spriteName = "cup-brz";
		}
		else if(curr<35)
		{
			prize.spriteName = "cup-slv";
		}
		else if(curr<60)
		{
			prize.spriteName = "cup-gold";
		}
		else if(curr<100)
		{
			prize.spriteName = "cup-cry";
		}
		else 
		{
			prize.spriteName = "cup-diam";
		}
		prize.MakePixelPerfect();
		if (curr > best)
		{
			best = curr;
			PlayerPrefs.SetInt("best", best);
			GameCenter.ReportScore(best);
			die_title.spriteName = "best score";
			die_title.MakePixelPerfect();
		}
		else 
		{
			die_title.spriteName = "game over";
			die_title.MakePixelPerfect();
		}

		// best is already updated at this point, so a new record is posted when it beats the last
		// board score, and a successful post refreshes the board.
		if(best > fbScore)
		{
			fbPostScore(best);
		}

		
		if(curr >=5)
		{
			SoundManager.PlaySFX("battle_cheer");
		}
		
		txt_curr2.text = curr.ToString();
		txt_best2.text = best.ToString();

		bg.transform.localPosition = new Vector3(Random.Range(20,50),Random.Range(20,50),0);
		
		Umeng.Analytics.Event("game", new Dictionary<string, string>{
			{"score", curr.ToString()}
		});
		
	}
	public void replaygame()
	{
		StartCoroutine (replayAnim());
	}
	
	/// <summary>
	/// Fades the white overlay in over 0.3 s, resets the round while the screen is covered, then
	/// fades the overlay out.
	/// </summary>
	IEnumerator replayAnim()
	{
		TweenAlpha.Begin(white,0.3f,1);
		yield return new WaitForSeconds(0.3f);
		playgame();
		TweenAlpha.Begin(white,0.3f,0);
	}
	
	/// <summary>
	/// Shows the page whose name matches by parking it at the origin and moves every other page
	/// 1000 up; with no name, as from playgame, all pages are hidden.
	/// </summary>
	void showPage(string name = null)
	{
		foreach(GameObject g in pages)
		{
			if (g.name == name)
			{
				g.transform.localPosition =Vector3.zero;
			}
			else 
			{
				g.transform.localPosition = new Vector3(0,1000,0);
			}
		}
	}
	
	void addcoin()
	{
		curr ++;
		txt_curr.text = curr+"";
		if (curr > best)
		{
			txt_best.text = "BEST:"+curr;
			// Snaps the label to 1.3 scale, then tweens it back to normal over 0.3 s; best itself
			// updates only in gameover.
			TweenScale.Begin(txt_best.gameObject, 0, 1.3f * Vector3.one);
			TweenScale.Begin(txt_best.gameObject, 0.3f, Vector3.one);
		}
	}
	
	
	
}
