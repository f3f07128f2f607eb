/*
 * Wraps Facebook SDK calls behind static methods and an optional on-screen test panel. Init must
 * finish first: isInited is set only in the FB.Init completion callback. Until then, Login,
 * TakeScreenshot, AppRequest and Feed only trace a warning, while the score methods check
 * IsLoggedIn alone. TakeScreenshot, AppRequest and Feed log in with publish_actions when needed
 * and then carry on. A null callback becomes defaultCallback, which reports through trace. trace
 * prepends to the text that OnGUI shows and writes to the Unity log.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook;

public class FacebookManager : MonoBehaviour {

	/// <summary>
	/// When true, every trace message also goes to Debug.Log.
	/// </summary>
	public static bool debugLog = true;
	/// <summary>
	/// When true, OnGUI draws the test panel and trace keeps the panel's text; Start turns it on.
	/// </summary>
	public static bool debugUI = false;

	/// <summary>
	/// Stays false from the Init call until the SDK's completion callback runs, so a Login pressed
	/// in between is refused.
	/// </summary>
	private static bool isInited = false;
	/// <summary>
	/// Trace history with the newest message first, shown in the panel's text area.
	/// </summary>
	private static string stringText = string.Empty;

	// Use this for initialization
	void Start () 
	{
		debugUI = true;
	}
	
	void OnGUI () 
	{
		if (debugUI)
		{
			if (GUILayout.Button("Init", GUILayout.Height(50), GUILayout.MaxWidth(Screen.width)))
			{
				Init();
			}
			
			if (GUILayout.Button("Login", GUILayout.Height(50), GUILayout.MaxWidth(Screen.width)))
			{
				Login ();
			}
			
			if (GUILayout.Button("TakeScreenshot", GUILayout.Height(50), GUILayout.Width(Screen.width))) 
			{
				TakeScreenshot();
			}
			
			if (GUILayout.Button("AppRequest", GUILayout.Height(50), GUILayout.Width(Screen.width))) 
			{
				AppRequest();
			}
			
			if (GUILayout.Button("Feed", GUILayout.Height(50), GUILayout.Width(Screen.width))) 
			{
				Feed();
			}
			
			if (GUILayout.Button("PostUserScores", GUILayout.Height(50), GUILayout.Width(Screen.width))) 
			{
				// The panel always posts the fixed score 10.
				PostUserScores(10);
			}
			
			if (GUILayout.Button("GetUserScores", GUILayout.Height(50), GUILayout.Width(Screen.width))) 
			{
				GetUserScores();
			}
			
			if (GUILayout.Button("GetAppScores", GUILayout.Height(50), GUILayout.Width(Screen.width))) 
			{
				GetAppScores();
			}

			// Shows the trace history. The returned text is discarded, so typing in the area
			// changes nothing.
			GUILayout.TextArea(stringText, GUILayout.Height(350), GUILayout.Width(Screen.width));
		}

	}
	
	#region public 
	
	public static string AppId { get{ return FB.AppId; } }
	public static string UserId { get{ return FB.UserId; } }
	public static bool IsLoggedIn { get{ return FB.IsLoggedIn; } }

	public static bool IsInited { get{ return isInited; }}

	public static void Init (InitDelegate callback = null)
	{
		// Runs only after the SDK reports that init is done; the caller's callback runs after
		// isInited is set.
		FB.Init (delegate{
			trace ("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
			isInited = true;
			
			if (callback != null)
			{
				callback();
			}

		});
	}

	public static void Login(FacebookDelegate callback = null)
	{
		if (callback == null)
		{
			callback = defaultCallback;
		}
		
		if (isInited)
		{
			FB.Login("publish_actions", callback);
		}
		else
		{
			trace("Please Init first!");
		}
	}
	
	public static void TakeScreenshot(FacebookDelegate callback = null, string message = "")
	{
		if (callback == null)
		{
			callback = defaultCallback;
		}
		
		if (isInited)
		{
			if (IsLoggedIn)
			{
				DoTakeScreenshot(callback, message);
			}
			else
			{
				// Logs in, then takes the screenshot only if login succeeded. Otherwise the
				// caller's callback receives the login result, so it still learns the outcome.
				FB.Login("publish_actions", delegate(FBResult result){
					if (FB.IsLoggedIn)
					{
						DoTakeScreenshot(callback, message);
					}
					else
					{
						callback(result);
					}
				});
			}
		}
		else
		{
			trace("Please Init first!");
		}
	}
	
	public static void AppRequest(FacebookDelegate callback = null, string message = "")
	{
		if (callback == null)
		{
			callback = defaultCallback;
		}

		// Only an exact empty string is replaced by the default text; null passes through
		// unchanged.
		message = message == string.Empty ? "Come play this great game!" : message;

		if (isInited)
		{
			if (IsLoggedIn)
			{
				 FB.AppRequest(message, null, string.Empty, null, null, string.Empty, string.Empty, callback);
			}
			else
			{
				FB.Login("publish_actions", delegate(FBResult result){
					if (FB.IsLoggedIn)
					{
						FB.AppRequest(message, null, string.Empty, null, null, string.Empty, string.Empty, callback);
					}
					else
					{
						callback(result);
					}
				});
			}
		}
		else
		{
			trace("Please Init first!");
		}
	}
	
	public static void Feed(FacebookDelegate callback = null, string link = "", string linkName = "", string linkCaption = "", string linkDescription = "")
	{
		if (callback == null)
		{
			callback = defaultCallback;
		}
		
		if (isInited)
		{
			if (IsLoggedIn)
			{
				FB.Feed(string.Empty, link, linkName, linkCaption, linkDescription, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, callback);
			}
			else
			{
				FB.Login("publish_actions", delegate(FBResult result){
					if (FB.IsLoggedIn)
					{
						FB.Feed(string.Empty, link, linkName, linkCaption, linkDescription, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, callback);
					}
					else
					{
						callback(result);
					}
				});
			}
		}
		else
		{
			trace("Please Init first!");
		}
	}

	public static void PostUserScores(int score, FacebookDelegate callback = null)
	{
		if (callback == null)
		{
			callback = defaultCallback;
		}
		
		// This checks login only, not isInited.
		if (IsLoggedIn)
		{			
			trace ("Start PostUserScore: " + score + "to Facebook");

			var query = new Dictionary<string, string>();
			// The score is sent as a string form value, for example 10 becomes "10".
			query["score"] = score.ToString();
			
			FB.API ("/me/scores", HttpMethod.POST, callback, query);
		}
		else
		{
			trace("Please Login first!");
		}

	}
	
	public static void GetUserScores(FacebookDelegate callback = null)
	{
		if (callback == null)
		{
			callback = defaultCallback;
		}
		
		if (IsLoggedIn)
		{			
			trace ("Start GetUserScore");
			
			FB.API ("/me/scores", HttpMethod.GET, callback);
		}
		else
		{
			trace("Please Login first!");
		}
	}
	
	public static void GetAppScores(FacebookDelegate callback = null)
	{
		if (callback == null)
		{
			callback = defaultCallback;
		}
		
		if (IsLoggedIn)
		{
			trace ("Start GetAppScore");
			
			// The path is built from the app id, for example id 123 gives "/123/scores".
			FB.API ("/" + FB.AppId + "/scores", HttpMethod.GET, callback);
		}
		else
		{
			trace("Please Login first!");
		}
	}

	#endregion

	#region private
	
	private static void defaultCallback(FBResult result) {
		// The Error field alone decides whether a result counts as a failure; Text is shown only
		// on success.
		if (!string.IsNullOrEmpty(result.Error)) 
		{
			trace("Error Response:" + result.Error);
		}
		else
		{
			trace("Success Response:" + result.Text);
		}
	}

	private static void trace(string str)
	{
		if (debugUI)
		{
			// Each message goes on top of the older ones, followed by a separator line.
			stringText = str + "\n-----------------------------\n" + stringText;
		}
		
		if (debugLog)
		{
			Debug.Log (str);
		}
	}

	private static void DoTakeScreenshot(FacebookDelegate callback, string message)
	{
		trace("Start TakeScreenshot");

		int width = Screen.width;
		// The capture covers the whole screen at its current pixel size.
		int height =Screen.height;
		
		// Create a new texture with the width and height of the screen
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		// Read the pixels in the Rect starting at 0,0 and ending at the screen's width and height
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		// Encode the texture into a PNG
		byte[] pngBytes = tex.EncodeToPNG();
		// The texture is no longer needed once its PNG bytes exist.
		Destroy(tex);
		
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", pngBytes, "image.png");
		// Uses the same empty-string default as AppRequest.
		message = message == string.Empty ? "Come play this great game!" : message;
		wwwForm.AddField("message", message);
		
		// Sends a form whose "image" field holds the PNG and whose "message" field holds the text.
		FB.API ("me/photos", HttpMethod.POST, callback, wwwForm);
	}
	
	#endregion
}
