// Stand-ins for the video-ad, banner and Facebook SDK wrappers (ad and sign-in services, not rebuilt):
// Instance and the members the game calls. A video plays blank to its end at once.
using System;
using UnityEngine;

public class VUnityAdsWrapper : MonoBehaviour
{
	public static VUnityAdsWrapper Instance { get { return (VUnityAdsWrapper)FindObjectOfType(typeof(VUnityAdsWrapper)); } }

	public bool CanShow() { return true; }

	public void Show(Action<bool> onFinish = null)
	{
		Debug.Log("VUnityAdsWrapper stand-in: played a blank video to its end");
		if (onFinish != null) onFinish(true);
	}
}

public class BAdMobWrapper : MonoBehaviour
{
	public static BAdMobWrapper Instance { get { return (BAdMobWrapper)FindObjectOfType(typeof(BAdMobWrapper)); } }

	public void RequestBanner() { Debug.Log("BAdMobWrapper stand-in: banner requested"); }
}

public class FacebookWrapper : MonoBehaviour
{
	public static FacebookWrapper Instance { get { return (FacebookWrapper)FindObjectOfType(typeof(FacebookWrapper)); } }

	public void Init() { Debug.Log("FacebookWrapper stand-in: initialised"); }
}
