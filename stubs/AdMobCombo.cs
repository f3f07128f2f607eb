// Stand-in for the AdMobCombo ad banner: no ad service here; it keeps and logs whether the
// banner shows.
using UnityEngine;

public class AdMobCombo : MonoBehaviour
{
	static AdMobCombo instance;
	public bool bannerShown;

	public static AdMobCombo Instance { get { return instance != null ? instance : (instance = new GameObject("AdMobCombo").AddComponent<AdMobCombo>()); } }

	public void ShowBanner() { Debug.Log("Banner shown"); bannerShown = true; }
	public void HideBanner() { Debug.Log("Banner hidden"); bannerShown = false; }
	public override string ToString() { return "AdMobCombo banner " + (bannerShown ? "shown" : "hidden"); }
}
