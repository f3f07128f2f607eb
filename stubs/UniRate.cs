// Stand-in for the UniRate rating prompt: no store page here; the host shows the prompt and
// answers it through Answer, which raises the matching event.
using System;
using UnityEngine;

public class UniRate : MonoBehaviour
{
	static UniRate instance;
	public event Action OnPromptedForRating, OnUserAttemptToRate, OnUserWantReminderToRate, OnUserDeclinedToRate;

	public static UniRate Instance { get { return instance != null ? instance : (instance = new GameObject("UniRate").AddComponent<UniRate>()); } }

	/// <summary>prompted, rate, remind or decline; false for any other answer.</summary>
	public bool Answer(string answer)
	{
		Action handler;
		switch (answer)
		{
			case "prompted": handler = OnPromptedForRating; break;
			case "rate": handler = OnUserAttemptToRate; break;
			case "remind": handler = OnUserWantReminderToRate; break;
			case "decline": handler = OnUserDeclinedToRate; break;
			default: return false;
		}
		if (handler != null) handler();
		return true;
	}
}
