// Stand-in for the NGUI UI kit: widgets, button, tweens, popup list, event delegates and
// localization, as the game's scripts use them. No atlas or renderer: sprites keep their names.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1;
	public int width;
	public override string ToString() { return base.ToString() + (alpha == 1 ? "" : " alpha=" + alpha.ToString("0.##")); }
}

public class UILabel : UIWidget
{
	public string text = "";
	public override string ToString() { return "\"" + text + "\" " + base.ToString(); }
}

public class UISprite : UIWidget
{
	public string spriteName;
	public void MakePixelPerfect() { }
	public override string ToString() { return spriteName + " " + base.ToString(); }
}

public class UIButton : MonoBehaviour
{
	public string normalSprite;
	public override string ToString() { return "UIButton " + normalSprite; }
}

public class UISpriteAnimation : Behaviour { }

/// <summary>Moves a value from where it is to a target over a duration, frame by frame.</summary>
public abstract class UITweener : MonoBehaviour
{
	float duration, elapsed;

	protected static T Begin<T>(GameObject go, float duration, System.Action<T> setTarget) where T : UITweener
	{
		var tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.elapsed = 0;
		tween.enabled = true;
		tween.Capture();
		setTarget(tween);
		if (duration <= 0) tween.Update();
		return tween;
	}

	void Update()
	{
		elapsed += 1f / Application.targetFrameRate;
		Sample(duration <= 0 ? 1 : System.Math.Min(1, elapsed / duration));
		if (elapsed >= duration) enabled = false;
	}

	protected abstract void Capture();
	protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
	float from, to;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		return Begin<TweenAlpha>(go, duration, t => t.to = alpha);
	}

	protected override void Capture() { from = GetComponent<UIWidget>().alpha; }
	protected override void Sample(float factor) { GetComponent<UIWidget>().alpha = from + (to - from) * factor; }
}

public class TweenScale : UITweener
{
	Vector3 from, to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		return Begin<TweenScale>(go, duration, t => t.to = scale);
	}

	protected override void Capture() { from = transform.localScale; }
	protected override void Sample(float factor) { transform.localScale = from + (to - from) * factor; }
}

public class EventDelegate
{
	public delegate void Callback();
	Callback callback;

	public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate { callback = callback }); }
	public static void Execute(List<EventDelegate> list) { foreach (var d in list.ToArray()) d.callback(); }
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string selection;

	public string value
	{
		get { return selection; }
		set
		{
			if (selection == value) return;
			selection = value;
			current = this;
			EventDelegate.Execute(onChange);
		}
	}

	public override string ToString() { return "UIPopupList " + selection + " [" + string.Join(", ", items) + "]"; }
}

public static class Localization
{
	public static string[] knownLanguages;
	public static string language;
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}
