/*
 * Checks the rules the game's jobs rest on at their edges: score thresholds for trophies and
 * titles, the speed cap, platform checks and the error raised on bad input. Each test again starts
 * from a fresh scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : SceneTest
{
	[Theory]
	[InlineData(4, 0, "cup-stn", "best score")]
	[InlineData(5, 0, "cup-iron", "best score")]
	[InlineData(99, 0, "cup-cry", "best score")]
	[InlineData(100, 0, "cup-diam", "best score")]
	[InlineData(4, 4, "cup-stn", "game over")]
	public void TrophyAndTitleFollowTheScore(int score, int best, string trophy, string title)
	{
		PlayerPrefs.SetInt("best", best);
		// The shown edges are 4 for cup-stn, 5 for cup-iron, 99 for cup-cry and 100 for cup-diam.
		// A score equal to the best gives "game over", not "best score".
		Run("frames 1; send Game startgame;" + Repeat("send Game addcoin", score) + "; send Game gameover");
		Assert.Equal(trophy, Find<UISprite>("prize").spriteName);
		Assert.Equal(title, Find<UISprite>("die_title").spriteName);
		// The saved best is never lowered: it ends as the larger of score and stored best.
		Assert.Equal(System.Math.Max(score, best), PlayerPrefs.GetInt("best"));
	}

	[Theory]
	[InlineData(150, -10.5f)]
	[InlineData(400, -12f)]
	public void SpeedGrowsWithTheScoreUpToTwelve(int score, float speed)
	{
		// Speed is negative: 150 points give -10.5, and 400 stop at the cap of -12.
		Run("frames 1; send Game startgame;" + Repeat("send Game addcoin", score) + "; frames 1");
		Assert.Equal(speed, Game.speed, 3);
	}

	[Fact]
	public void EscapeQuitsOnlyOnAndroidAndAnEmptyKeyOnlyWarns()
	{
		// Off Android, Escape does nothing. A settings component with no Umeng key warns and
		// starts nothing.
		Run("frames 1; key Escape; frames 1");
		Assert.False(Application.quitting);
		var output = Printed(() => new GameObject("Settings without key").AddComponent<BuildSetting>());
		Assert.Contains("Warning: Umeng Appkey Android is missing.", output);
		Assert.DoesNotContain("Umeng: start", output);
	}

	[Fact]
	public void KnownLanguagesReplaceThePopupItems()
	{
		// Languages known to localization replace the popup's items, and the current language is
		// selected.
		Localization.knownLanguages = new[] { "Deutsch", "Francais" };
		Localization.language = "Francais";
		Run("frames 1");
		var popup = Find<UIPopupList>("Language");
		Assert.Equal(new[] { "Deutsch", "Francais" }, popup.items);
		Assert.Equal("Francais", popup.value);
	}

	[Fact]
	public void RecyclingAnObjectThePoolDidNotMakeThrows()
	{
		// The pool throws for an object it never made.
		Assert.Throws<KeyNotFoundException>(() => GameObjectPool.Recycle(new GameObject("stranger")));
	}
}
