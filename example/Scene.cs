using UnityEngine;

/// <summary>
/// The game's scene, built in code as the editor's scene would hold it: the settings, the game
/// with its stage, player, labels, pages and buttons, the Facebook panel and the obstacle prefab.
/// </summary>
public static class Scene
{
	/// <summary>Loads the scene; fresh also drops what earlier scenes kept.</summary>
	public static void Load(bool fresh = false) { Engine.Load(Build, fresh); }

	static GameObject Add(string name, Transform parent, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
	{
		return Add(name, parent, x, y).AddComponent<T>();
	}

	static UISprite Sprite(string name, Transform parent, string spriteName, float x = 0, float y = 0)
	{
		var sprite = Add<UISprite>(name, parent, x, y);
		sprite.spriteName = spriteName;
		return sprite;
	}

	static void Build()
	{
		var settings = Add<BuildSetting>("Settings", null);
		settings.GameCenterEnabled = true;
		settings.LeaderboardID = "best";
		settings.UmengAppkeyAndroid = "android-app-key";

		var game = Add<Game>("Game", null);
		game.bg = Add("bg", game.transform).transform;
		var background = Add<Background>("Background", game.bg);
		background.bg = Sprite("far", background.transform, "city").transform;
		background.bg.GetComponent<UISprite>().width = 1136;
		var foreground = Add<Foreground>("Foreground", game.bg, 0, -200);
		foreground.bg = Sprite("near", foreground.transform, "ground").transform;
		foreground.bg.GetComponent<UISprite>().width = 1136;
		game.obs = Add("obs", game.bg).transform;
		var player = Sprite("magbi", game.bg, "run", -300, -140);
		player.gameObject.AddComponent<UISpriteAnimation>();
		player.gameObject.AddComponent<Magbi>();
		game.magbi = player.transform;

		game.txt_curr = Add<UILabel>("txt_curr", game.transform, 0, 250);
		game.txt_best = Add<UILabel>("txt_best", game.transform, 400, 280);
		var start = Add("UI_start", game.transform);
		var die = Add("UI_die", game.transform, 0, 1000);
		game.pages = new[] { start, die };
		var platform = start.AddComponent<UI_platform>();
		platform.btn_start = Sprite("btn_start", start.transform, "start");
		platform.btn_score = Sprite("btn_score", start.transform, "score", 0, -250);
		game.txt_score = Add<UILabel>("txt_score", start.transform, -350, 100);
		game.fbConnect = Sprite("fbConnect", start.transform, "fb-connect", -350, -168);
		game.btn_ad = Sprite("btn_ad", start.transform, "noads", 350, -168);
		game.btn_sound = Sprite("btn_sound", start.transform, "music1", 480, 260);
		game.btn_sound.gameObject.AddComponent<UIButton>().normalSprite = "music1";
		var popup = Add<UIPopupList>("Language", start.transform, 480, -260);
		popup.items.AddRange(new[] { "English", "Chinese" });
		popup.value = "English";
		popup.gameObject.AddComponent<LanguageSelection>();
		var help = Sprite("help", start.transform, "help-page").gameObject;
		help.SetActive(false);
		Sprite("btn_help", start.transform, "help", -480, 260).gameObject.AddComponent<UIButtonActivate>().target = help;

		game.prize = Sprite("prize", die.transform, "cup-stn", 0, 120);
		game.die_title = Sprite("die_title", die.transform, "game over", 0, 250);
		game.txt_curr2 = Add<UILabel>("txt_curr2", die.transform, -100, 0);
		game.txt_best2 = Add<UILabel>("txt_best2", die.transform, 100, 0);
		game.fbShare = Sprite("fbShare", die.transform, "fb-share", 0, -168);
		game.white = Sprite("white", game.transform, "white").gameObject;
		game.white.GetComponent<UISprite>().alpha = 0;

		Add<FacebookManager>("Facebook", null);

		var ob = Add<Obstacle>("ob", null).gameObject;
		ob.tag = "ob";
		Add<Collider>("top", ob.transform, 0, 230).gameObject.tag = "co";
		Add<Collider>("bottom", ob.transform, 0, -230).gameObject.tag = "co";
		Add<Collider>("gap", ob.transform).gameObject.tag = "coin";
		Resources.Register("ob", ob);
	}
}
