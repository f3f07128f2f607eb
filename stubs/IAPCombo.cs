// Stand-in for the IAPCombo in-app store: no store here, so every purchase answers unpaid;
// only a test's own setting of answersPaid may make it answer paid.
using System;
using UnityEngine;

public class IAPCombo : MonoBehaviour
{
	static IAPCombo instance;
	public bool answersPaid;

	public static IAPCombo Instance { get { return instance != null ? instance : (instance = new GameObject("IAPCombo").AddComponent<IAPCombo>()); } }

	public void purchaseNonconsumableProduct(string productId, Action<bool> callback)
	{
		Debug.Log("Purchase " + productId + ": " + (answersPaid ? "paid" : "not paid"));
		callback(answersPaid);
	}
}
