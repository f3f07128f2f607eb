// Stand-in for the Facebook SDK for Unity: FB joins the project's platform loaders (src/Facebook)
// as the SDK does, and one implementation, a sign-in and game server held in memory, stands
// under the three platform names. Its answers are built from what it stores.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Facebook;
using UnityEngine;

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);
public enum HttpMethod { GET, POST }

public class FBResult
{
	public FBResult(string text, string error = null) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
}

public sealed class FB
{
	static IFacebook facebook;
	static InitDelegate onInit;

	public static string AppId { get { return "local-app"; } }
	public static string UserId { get { return facebook != null ? facebook.UserId : ""; } }
	public static bool IsLoggedIn { get { return facebook != null && facebook.IsLoggedIn; } }

	public static void Init(InitDelegate onInitComplete)
	{
		onInit = onInitComplete;
		if (facebook != null) { facebook.Init(onInit); return; }
		if (Application.platform == RuntimePlatform.Android) FBComponentFactory.GetComponent<AndroidFacebookLoader>();
		else if (Application.platform == RuntimePlatform.IPhonePlayer) FBComponentFactory.GetComponent<IOSFacebookLoader>();
		else FBComponentFactory.GetComponent<CanvasFacebookLoader>();
	}

	static void OnLoaded(IFacebook fb)
	{
		facebook = fb;
		fb.Init(onInit);
	}

	public static void Login(string scope, FacebookDelegate callback) { facebook.Login(scope, callback); }
	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null) { facebook.API(query, method, callback, formData); }
	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm form) { facebook.API(query, method, callback, form.fields); }

	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		facebook.Send("request: " + message, callback);
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		facebook.Send(string.Join(" | ", link, linkName, linkCaption, linkDescription), callback);
	}

	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }
		void Start() { OnLoaded(fb); }
	}

	public abstract class RemoteFacebookLoader : MonoBehaviour
	{
		protected abstract string className { get; }
		void Start() { OnLoaded((IFacebook)FBComponentFactory.Get(Type.GetType("Facebook." + className), true)); }
	}
}

namespace Facebook
{
	public interface IFacebook
	{
		bool IsLoggedIn { get; }
		string UserId { get; }
		void Init(InitDelegate onInit);
		void Login(string scope, FacebookDelegate callback);
		void API(string query, HttpMethod method, FacebookDelegate callback, IDictionary<string, string> formData);
		void API(string query, HttpMethod method, FacebookDelegate callback, IDictionary<string, object> formData);
		void Send(string post, FacebookDelegate callback);
	}

	public enum IfNotExist { AddNew, ReturnNull }

	/// <summary>One object, kept across scene loads, holds the SDK's components.</summary>
	public static class FBComponentFactory
	{
		public static T GetComponent<T>(IfNotExist ifNotExist = IfNotExist.AddNew) where T : MonoBehaviour
		{
			return (T)Get(typeof(T), ifNotExist == IfNotExist.AddNew);
		}

		internal static Component Get(Type type, bool addNew)
		{
			var go = GameObject.Find("FacebookSDK");
			if (go == null)
			{
				go = new GameObject("FacebookSDK");
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			return go.GetComponent(type) ?? (addNew ? go.AddComponent(type) : null);
		}
	}

	public class AndroidFacebook : FacebookStandIn { }
	public class IOSFacebook : FacebookStandIn { }
	public class CanvasFacebook : FacebookStandIn { }

	/// <summary>
	/// The sign-in and game server, in memory: it signs the machine's user in, keeps scores, and
	/// keeps each post, photo and request sent.
	/// </summary>
	public class FacebookStandIn : MonoBehaviour, IFacebook
	{
		public List<string> sent = new List<string>();
		Dictionary<string, long> scores = new Dictionary<string, long>();
		string user;

		public bool IsLoggedIn { get { return user != null; } }
		public string UserId { get { return user ?? ""; } }

		public void Init(InitDelegate onInit)
		{
			if (onInit != null) onInit();
		}

		public void Login(string scope, FacebookDelegate callback)
		{
			user = Environment.UserName;
			callback(new FBResult(JsonSerializer.Serialize(new { user_id = user, scope })));
		}

		public void API(string query, HttpMethod method, FacebookDelegate callback, IDictionary<string, string> formData)
		{
			var path = query.TrimStart('/');
			if (method == HttpMethod.POST && path == "me/scores" && IsLoggedIn)
			{
				scores[user] = long.Parse(formData["score"]);
				callback(new FBResult("true"));
			}
			else if (method == HttpMethod.GET && (path == "me/scores" || path == FB.AppId + "/scores"))
			{
				var data = scores.Where(s => path == FB.AppId + "/scores" || s.Key == user).OrderByDescending(s => s.Value)
					.Select(s => new { user = new { id = s.Key, name = s.Key }, score = s.Value });
				callback(new FBResult(JsonSerializer.Serialize(new { data })));
			}
			else
			{
				callback(new FBResult("", "Unknown path: " + method + " " + query));
			}
		}

		public void API(string query, HttpMethod method, FacebookDelegate callback, IDictionary<string, object> formData)
		{
			if (method == HttpMethod.POST && query.TrimStart('/') == "me/photos")
			{
				Send("photo of " + ((byte[])formData["image"]).Length + " bytes: " + formData["message"], callback);
			}
			else
			{
				API(query, method, callback, (IDictionary<string, string>)null);
			}
		}

		public void Send(string post, FacebookDelegate callback)
		{
			sent.Add(post);
			callback(new FBResult(JsonSerializer.Serialize(new { id = sent.Count.ToString() })));
		}

		public override string ToString() { return base.ToString() + " user=" + (user ?? "-") + " sent=" + sent.Count; }
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			// What can't be parsed, an empty reply too, gives null.
			try { using (var doc = JsonDocument.Parse(json)) return Convert(doc.RootElement); }
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
