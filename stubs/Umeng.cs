// Stand-in for Umeng analytics: no server here, so once started each call is written as one
// line through Debug.Log while the log is enabled.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Umeng
{
	public static class Analytics
	{
		static string key;
		static bool logEnabled = true;

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			key = appKey;
			Write("start " + appKey + " " + channelId);
		}

		public static void SetLogEnabled(bool value) { logEnabled = value; }
		public static void Event(string eventId, string label) { Write("event " + eventId + " " + label); }

		public static void Event(string eventId, Dictionary<string, string> attributes)
		{
			Write("event " + eventId + " " + string.Join(" ", attributes.Select(a => a.Key + "=" + a.Value)));
		}

		public static string GetDeviceInfo() { return System.Environment.OSVersion + " " + System.Environment.MachineName; }

		internal static void Write(string line)
		{
			if (key != null && logEnabled) Debug.Log("Umeng: " + line);
		}
	}

	public static class GA
	{
		public enum PaySource { AppStore = 1 }

		public static void StartLevel(string level) { Analytics.Write("start level " + level); }
		public static void FailLevel(string level) { Analytics.Write("fail level " + level); }
		public static void Pay(double cash, PaySource source, double coin) { Analytics.Write("pay " + cash + " " + source + " " + coin); }
	}
}
