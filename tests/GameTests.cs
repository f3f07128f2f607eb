/*
 * Drives a freshly loaded game scene through the host's typed commands and checks each
 * player-facing job by its visible result: page positions, label texts, sprite names, saved
 * preferences and printed sound or service output. SceneTest loads a new scene before each test,
 * so a best score stored at the top of a test is the one that scene's run reads. Commands such as
 * frames, tap, trigger and send are chained with semicolons. The frame counts decide the exact
 * moment each assertion samples.
 */
using Facebook;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, through the host's scene and commands.</summary>
public class GameTests : SceneTest
{
	[Fact]
	public void StartRunClearsPagesScoreAndObstacles()
	{
		// The stored best of 7 must show as BEST:7 after the start, so starting a run reads the
		// saved best instead of keeping zero.
		PlayerPrefs.SetInt("best", 7);
		StartRun();
		// StartRun leaves exactly one obstacle on screen, and starting again must remove it.
		Assert.Single(Obstacles());
		Run("send Game startgame");
		// Both the start and death pages are moved off to y 1000 rather than disabled.
		Assert.Equal(1000, Position("UI_start").y);
		Assert.Equal(1000, Position("UI_die").y);
		Assert.Equal("0", Text("txt_curr"));
		Assert.Equal("BEST:7", Text("txt_best"));
		Assert.Empty(Obstacles());
	}

	[Fact]
	public void ObstaclesSpawnMoveAndReturnToThePool()
	{
		// One frame before the start lets the scene settle. The first obstacle appears on the 54th
		// frame after the start, not the 53rd.
		Run("frames 1; send Game startgame; frames 53");
		Assert.Empty(Obstacles());
		Run("frames 1");
		var first = Assert.Single(Obstacles());
		Assert.Equal(660, first.transform.localPosition.x);
		Run("frames 1");
		// Obstacles enter at x 660 and move 9 units a frame, so one frame later the first is at
		// 651.
		Assert.Equal(651, first.transform.localPosition.x);
		Run("frames 75");
		// By 76 frames after the first spawn, a second obstacle is out.
		Assert.Equal(2, Obstacles().Length);
		Run("frames 71");
		// After 71 more frames the first has left and gone back to the pool as inactive. Five
		// frames later the pool hands that same object out again at 660.
		Assert.False(first.activeSelf);
		Run("frames 5");
		Assert.True(first.activeSelf);
		Assert.Equal(660, first.transform.localPosition.x);
	}

	[Fact]
	public void JumpTwiceThenLand()
	{
		var player = Find<UISprite>("magbi");
		// Two frames let the scene start before the first tap. From the ground at -140, one frame
		// of jump lifts the player to -124.9.
		Run("frames 2; tap; frames 1");
		Assert.Equal("jump1", player.spriteName);
		Assert.Equal(-124.9f, player.transform.localPosition.y, 3);
		Run("frames 4; tap; frames 1");
		var y = player.transform.localPosition.y;
		Assert.Equal("jump2", player.spriteName);
		Run("tap; frames 1");
		// A third tap in the air starts no new jump. The next frame only continues the arc, 16
		// less 1.8 upward, and the run animation stays off.
		Assert.Equal(y + 16 - 1.8f, player.transform.localPosition.y, 3);
		Assert.False(player.GetComponent<UISpriteAnimation>().enabled);
		// Sixty frames are enough to land back on -140, which turns the animation on again and
		// lets a tap jump once more.
		Run("frames 60");
		Assert.Equal(-140, player.transform.localPosition.y);
		Assert.True(player.GetComponent<UISpriteAnimation>().enabled);
		Run("tap; frames 1");
		Assert.Equal("jump1", player.spriteName);
	}

	[Fact]
	public void ScoreCountsOnlyDuringARun()
	{
		PlayerPrefs.SetInt("best", 1);
		StartRun();
		// A coin passed during a run adds one, and BEST follows once the score goes over the
		// stored 1.
		Run("trigger exit coin");
		Assert.Equal("1", Text("txt_curr"));
		Assert.Equal("BEST:1", Text("txt_best"));
		Run("trigger exit coin");
		Assert.Equal("2", Text("txt_curr"));
		Assert.Equal("BEST:2", Text("txt_best"));
		// Hitting an obstacle ends the run, so the coin passed afterwards is not counted and the
		// death page shows 2.
		Run("trigger enter co; trigger exit coin");
		Assert.Equal("2", Text("txt_curr2"));
		Assert.False(Game.isStart);
	}

	[Fact]
	public void GameOverShowsTheDeathPageAndSavesTheBest()
	{
		PlayerPrefs.SetInt("best", 3);
		StartRun();
		// Five coins against a stored best of 3 make a new best of 5. The show command prints what
		// is playing, so the cheer can be found.
		var screen = Run(Repeat("trigger exit coin", 5) + "; trigger enter co; show");
		// The death page is brought in at the origin, and speed drops to 0 so the world stops.
		Assert.Equal(Vector3.zero, Position("UI_die"));
		Assert.Equal("cup-iron", Find<UISprite>("prize").spriteName);
		Assert.Equal("best score", Find<UISprite>("die_title").spriteName);
		Assert.Equal(5, PlayerPrefs.GetInt("best"));
		Assert.Equal("5", Text("txt_best2"));
		Assert.Equal(0, Game.speed);
		Assert.Contains("oneShot=battle_cheer", screen);
	}

	[Fact]
	public void ReplayResetsTheRunBehindTheWhiteOverlay()
	{
		StartRun();
		// Replay fades a white overlay in over 17 frames. The run restarts on the 18th frame, when
		// the overlay is fully white, so the reset is hidden.
		Run("send Game addcoin; trigger enter co; send Game replaygame; frames 17");
		var white = Find<UISprite>("white");
		Assert.False(Game.isStart);
		Assert.InRange(white.alpha, 0.9f, 1);
		Run("frames 1");
		Assert.True(Game.isStart);
		Assert.Equal("0", Text("txt_curr"));
		Assert.Equal(1, white.alpha, 3);
		// The overlay then fades back out over 18 more frames.
		Run("frames 18");
		Assert.Equal(0, white.alpha, 3);
	}

	[Fact]
	public void LayersScrollAtHalfAndFullSpeedAndSwapLeads()
	{
		var far = Find<Background>("Background").bg;
		var near = Find<Foreground>("Foreground").bg;
		Run("frames 10");
		// Ten frames at 4.5 and 9 units a frame put the far layer at -45 and the near one at -90.
		Assert.Equal(-45, far.localPosition.x, 3);
		Assert.Equal(-90, near.localPosition.x, 3);
		Run("frames 118");
		// After 128 frames the near layer would be at -1152. It has been moved ahead by twice
		// 1134, to 1116, so the other tile now leads.
		Assert.Equal(-18, near.localPosition.x - 1134, 2);
		Run("frames 126");
		// The far layer reaches the same swap later: 254 frames give -1143, which is moved ahead
		// to 1125.
		Assert.Equal(-9, far.localPosition.x - 1134, 2);
	}

	[Fact]
	public void SoundPlaysMutesAndUnmutes()
	{
		var screen = Run("frames 1; show");
		// Music starts at volume 0.05 and fades up to 1 within 130 more frames.
		Assert.Contains("clip=Metropo playing volume=0.05", screen);
		Assert.Contains("clip=Metropo playing volume=1 ", Run("frames 130; show"));
		var bgm = Find<AudioSource>("SoundManager");
		// Playing right after a fading stop must still reach full volume. Stopping right after
		// playing must fade to 0.
		SoundManager.StopBGM(true);
		SoundManager.PlayBGM("Metropo");
		Run("frames 130");
		Assert.Equal(1, bgm.volume, 3);
		SoundManager.PlayBGM("Metropo");
		SoundManager.StopBGM(true);
		Run("frames 130");
		Assert.Equal(0, bgm.volume, 3);
		// Reloading the scene keeps the same audio source alive.
		Scene.Load();
		Assert.True(bgm != null);
		// The sound button toggles the global listener volume between 0 and 1 and swaps the button
		// sprite to match.
		Run("send Game sound");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("music2", Find<UIButton>("btn_sound").normalSprite);
		Run("send Game sound");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("music1", Find<UIButton>("btn_sound").normalSprite);
		// A tap, a coin and a hit each play their own one-shot clip.
		Assert.Contains("oneShot=GH_Miss5", Run("tap; frames 1; show"));
		StartRun();
		Assert.Contains("oneShot=sound1", Run("trigger exit coin; show"));
		Assert.Contains("oneShot=GH_HeavyPunch", Run("trigger enter co; show"));
	}

	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, true)]
	[InlineData(RuntimePlatform.Android, false)]
	public void GameCenterReportsANewBestOnlyOnIPhone(RuntimePlatform platform, bool reported)
	{
		Load(platform);
		// Only on iPhone is the local user signed in. So only there does a game over post the best
		// of 2 to the board, and only there does the leaderboard show it.
		Assert.Equal(reported, Social.localUser.authenticated);
		Run("frames 1; send Game startgame; send Game addcoin; send Game addcoin; send Game gameover");
		Assert.Equal(reported, Social.boards.ContainsKey("best"));
		Assert.Equal(reported, Run("send Game showLeaderboard").Contains("Leaderboard best: 2"));
	}

	[Fact]
	public void RemoveAdsOnlyWhenPaid()
	{
		// Without a payment the banner stays and nothing is saved. Once paid, the banner goes,
		// "true" is stored under ad and the button is hidden.
		Run("frames 1; send Game blockAd");
		Assert.True(AdMobCombo.Instance.bannerShown);
		Assert.Equal("", PlayerPrefs.GetString("ad"));
		IAPCombo.Instance.answersPaid = true;
		Run("send Game blockAd");
		Assert.False(AdMobCombo.Instance.bannerShown);
		Assert.Equal("true", PlayerPrefs.GetString("ad"));
		Assert.False(Find<UISprite>("btn_ad").enabled);
	}

	[Fact]
	public void FacebookConnectPostsAndListsScores()
	{
		Run("frames 2");
		Assert.True(Find<UISprite>("fbConnect").enabled);
		// After logging in, the 54 frames bring the first obstacle, so the hit ends the run with a
		// score of 2.
		Run("send Game fbLogin; frames 54; send Game addcoin; send Game addcoin; trigger enter co");
		Assert.True(FB.IsLoggedIn);
		// The score list shows one line per player: the upper-cased user id and score, wrapped in
		// the label's color codes.
		Assert.Equal("[99ff00]" + FB.UserId.ToUpper() + ": 2[-]\n", Text("txt_score"));
		Assert.True(Find<UISprite>("fbShare").gameObject.activeSelf);
		// A later run scoring 1, below the best of 2, posts no score.
		var output = Run("send Game startgame; send Game addcoin; send Game gameover");
		Assert.DoesNotContain("Start PostUserScore", output);
	}

	[Fact]
	public void FacebookShareCarriesTheScore()
	{
		// Sharing while logged out logs in first, then sends a single feed post with the current
		// score of 3.
		Run("frames 2; send Game startgame; send Game addcoin; send Game addcoin; send Game addcoin; send Game fbFeed");
		var sdk = Find<FacebookStandIn>("FacebookSDK");
		Assert.True(sdk.IsLoggedIn);
		Assert.Contains("Friends! I got score 3.", Assert.Single(sdk.sent));
	}

	[Fact]
	public void FacebookTestPanelAnswersNewestFirst()
	{
		// The test panel checks order: logging in before init and posting before login only give
		// prompts.
		Run("gui Login; frames 1");
		Assert.StartsWith("Please Init first!", GUILayout.text);
		Run("gui PostUserScores; frames 1");
		Assert.StartsWith("Please Login first!", GUILayout.text);
		Run("gui Init; frames 1; gui Login; frames 1; gui GetAppScores; frames 1");
		Assert.StartsWith("Success Response:{\"data\":[]}", GUILayout.text);
		// The screenshot sends raw pixels, 3 bytes for each of 1136 by 640. The panel text holds
		// the newest reply.
		Run("gui AppRequest; frames 1; gui TakeScreenshot; frames 1");
		Assert.StartsWith("Success Response:{\"id\":\"2\"}", GUILayout.text);
		var sent = Find<FacebookStandIn>("FacebookSDK").sent;
		Assert.Equal("request: Come play this great game!", sent[0]);
		Assert.Equal("photo of " + (1136 * 640 * 3) + " bytes: Come play this great game!", sent[1]);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, typeof(AndroidFacebook))]
	[InlineData(RuntimePlatform.IPhonePlayer, typeof(IOSFacebook))]
	[InlineData(RuntimePlatform.WindowsPlayer, typeof(CanvasFacebook))]
	public void FacebookLoaderUsesThePlatformImplementation(RuntimePlatform platform, System.Type implementation)
	{
		Load(platform);
		// On every platform, an SDK object already in the scene is used as is instead of a new one
		// being added.
		var sdk = new GameObject("FacebookSDK");
		var existing = (FacebookStandIn)sdk.AddComponent(implementation);
		Run("frames 2; send Game fbLogin");
		Assert.True(existing.IsLoggedIn);
		Assert.Same(existing, sdk.GetComponent<FacebookStandIn>());
	}

	[Fact]
	public void StartUpSettingsOnAndroid()
	{
		// These wrong starting values show that loading on Android is what sets 60 frames a second
		// and no sleep.
		Application.targetFrameRate = 1;
		Screen.sleepTimeout = 0;
		var output = Load(RuntimePlatform.Android);
		Assert.Contains("Umeng: start android-app-key Android Market", output);
		Assert.Same(Find<BuildSetting>("Settings"), BuildSetting.Instance);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		// On Android, Escape quits the app.
		Run("frames 1; key Escape; frames 1");
		Assert.True(Application.quitting);
	}

	[Theory]
	[InlineData("prompted", "OnPromptedForRating")]
	[InlineData("rate", "OnUserAttemptToRate")]
	[InlineData("remind", "OnUserWantReminderToRate")]
	[InlineData("decline", "OnUserDeclinedToRate")]
	public void RatingAnswersSendTheirEvent(string answer, string callback)
	{
		// Each rating answer is reported as a game event named after its callback.
		Assert.Contains("Umeng: event game rate=" + callback, Run("rate " + answer));
	}

	[Fact]
	public void LanguagePopupKeepsItsItemsAndSetsTheLanguage()
	{
		// Choosing Chinese sets the language and leaves the popup's two items as they were.
		Run("frames 1; select Chinese");
		Assert.Equal(new[] { "English", "Chinese" }, Find<UIPopupList>("Language").items);
		Assert.Equal("Chinese", Localization.language);
	}

	[Fact]
	public void ButtonActivateSetsTheTargetsState()
	{
		// After two clicks, help is still active and findable, so a click sets the state rather
		// than flipping it.
		Run("send btn_help OnClick; send btn_help OnClick");
		Assert.NotNull(GameObject.Find("help"));
	}

	[Fact]
	public void StartScreenPlacesStartAndHidesScore()
	{
		// One frame is needed for the start screen to place its start button at y -168 and hide
		// the score button.
		Run("frames 1");
		Assert.Equal(-168, Position("btn_start").y);
		Assert.False(Find<UISprite>("btn_score").enabled);
	}

	[Fact]
	public void PoolRecyclesOnceAndReleasesAll()
	{
		var ob = GameObjectPool.Instantiate("ob");
		GameObjectPool.Recycle(ob);
		// Recycling the same object twice stores it once. The first Instantiate reuses it, and the
		// second makes a new one.
		GameObjectPool.Recycle(ob);
		Assert.Same(ob, GameObjectPool.Instantiate("ob"));
		Assert.NotSame(ob, GameObjectPool.Instantiate("ob"));
		GameObjectPool.Recycle(ob);
		// ReleaseAll empties the pool, so even a recycled object is not handed out again.
		GameObjectPool.ReleaseAll();
		Assert.NotSame(ob, GameObjectPool.Instantiate("ob"));
	}
}
