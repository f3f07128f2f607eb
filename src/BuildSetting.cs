/*
 * Applies app-wide runtime settings when this component wakes. It publishes itself through the
 * static Instance, optionally starts Game Center sign-in, keeps the screen awake, sets the frame
 * rate and starts Umeng analytics. Each UniRate rating-prompt event is then sent to Umeng as a
 * "game" event whose "rate" attribute holds the handler's name. Code that reads settings such as
 * LeaderboardID through Instance needs this Awake to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildSetting : MonoBehaviour
{
    /// <summary>
    /// Set in Awake without checking for an earlier value, so the last BuildSetting to wake is the
    /// one others see.
    /// </summary>
    public static BuildSetting Instance;

    public bool GameCenterEnabled;

    public int TargetFrameRate = 60;

    public string UmengAppkeyIOS = string.Empty;

    public string UmengAppkeyAndroid = string.Empty;

    public bool UmengLogEnabled = true;

    public string LeaderboardID = string.Empty;

    private void Awake()
    {
        Instance = this;

        if (GameCenterEnabled)
        {
            GameCenter.Init();
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Application.targetFrameRate = TargetFrameRate;
        
        // With an empty key, analytics is not started and only a warning is logged, but the rating
        // handlers are still attached below.
        if (UmengAppkeyAndroid == string.Empty)
        {
            Debug.LogWarning("Umeng Appkey Android is missing.");
        }
        else
        {
            Umeng.Analytics.StartWithAppKeyAndChannelId(UmengAppkeyAndroid,"Android Market");
            Umeng.Analytics.SetLogEnabled(UmengLogEnabled);
        }
        
        UniRate.Instance.OnPromptedForRating += OnPromptedForRating;
        UniRate.Instance.OnUserAttemptToRate += OnUserAttemptToRate;
        UniRate.Instance.OnUserWantReminderToRate += OnUserWantReminderToRate;
        UniRate.Instance.OnUserDeclinedToRate += OnUserDeclinedToRate;
    }

	private void OnPromptedForRating()
	{
		string eventId = "game";
		Dictionary<string,string> attributes = new Dictionary<string, string>();
		attributes.Add("rate", "OnPromptedForRating");
		Umeng.Analytics.Event(eventId, attributes);
	}
	
	private void OnUserAttemptToRate()
	{
		string eventId = "game";
		Dictionary<string,string> attributes = new Dictionary<string, string>();
		attributes.Add("rate", "OnUserAttemptToRate");
		Umeng.Analytics.Event(eventId, attributes);
	}
	
	private void OnUserWantReminderToRate()
	{
		string eventId = "game";
		Dictionary<string,string> attributes = new Dictionary<string, string>();
		attributes.Add("rate", "OnUserWantReminderToRate");
		Umeng.Analytics.Event(eventId, attributes);
	}
	
	private void OnUserDeclinedToRate()
	{
		string eventId = "game";
		Dictionary<string,string> attributes = new Dictionary<string, string>();
		attributes.Add("rate", "OnUserDeclinedToRate");
		Umeng.Analytics.Event(eventId, attributes);
	}
	
    private void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // GetKey is true on every frame the key is held, so quitting happens on the first
            // frame Escape registers.
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }
}
