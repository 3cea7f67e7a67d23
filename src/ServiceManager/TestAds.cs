/*
 * Draws a debug overlay of buttons that trigger each ad path by hand: video ads through the Unity
 * Ads wrapper and the VAds manager, the AdMob interstitial wrapper and manager, and a banner
 * request. Awake keeps one persistent instance. Each label shows whether its source reports an ad
 * ready.
 */
using UnityEngine;

namespace ServiceManager
{
    public class TestAds : Singleton<TestAds>
    {
        bool isAdsDebug = false;

        public void Init()
        {

        }

        void Awake()
        {
            if (FindObjectsOfType(GetType()).Length > 1)
            {
                Destroy(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
            }

        }


        /// <summary>
        /// OnGUI can run several times per frame, so these readiness checks repeat on every call.
        /// </summary>
        void OnGUI()
        {

            bool unityAdsCanShow = VUnityAdsWrapper.Instance.CanShow();
            if (GUI.Button(new Rect(10, 100, 250, 100), unityAdsCanShow ? "UnityAd" : "UnityAd Waiting..."))
            {
                VUnityAdsWrapper.Instance.Show();
            }

            bool vAdsCanShow = VAdsManager.Instance.CanShow();
            if (GUI.Button(new Rect(10, 400, 250, 100), vAdsCanShow ? "VAds" : "VAds Waiting..."))
            {
                VAdsManager.Instance.Show();
            }

            // Reuses the plain VAds readiness flag for its label.
            if (GUI.Button(new Rect(10, 550, 250, 100), vAdsCanShow ? "VAds With Click Count = 2" : "VAds With Count Waiting..."))
            {
                VAdsManager.Instance.ShowWithPlayCount(VAdsOnVideoFinished, true, 2, 0);
            }


            bool iAdMobCanShow = IAdmobWrapper.Instance.CanShow();
            if (GUI.Button(new Rect(10, 850, 250, 100), iAdMobCanShow ? "iAdMob" : "iAdMob Waiting..."))
            {
                IAdmobWrapper.Instance.Show();
            }

            bool iAdsCanShow = IAdsManager.Instance.CanShow();
            // Shows only if Show's global switch and cooldowns pass; the callback then receives
            // the ad type name on close.
            if (GUI.Button(new Rect(10, 1000, 250, 100), iAdsCanShow ? "iAds" : "iAds Waiting..."))
            {
                IAdsManager.Instance.Show(IAdsOnVideoFinished);
            }

            // Interval 2 and limitAdsTime 0 mean every second click passes the count gate with no
            // per-interstitial cooldown. The shared cooldown and the auto-show setting still
            // apply.
            if (GUI.Button(new Rect(10, 1150, 250, 100), iAdsCanShow ? "Play iAds Click With count = 2" : "iAds Waiting..."))
            {
                IAdsManager.Instance.ShowWithPlayCount(IAdsOnVideoFinished, 2, 0);
            }


            if (GUI.Button(new Rect(10, 1300, 250, 100), "Request Baner"))
            {
                BAdMobWrapper.Instance.RequestBanner();
            }
        }


        /// <summary>
        /// Logs the type name that IAdsManager.OnClosed passes in.
        /// </summary>
        public void IAdsOnVideoFinished(string msg)
        {
            Debug.Log("IAdsOnVideoFinished:" + msg);
        }

        public void VAdsOnVideoFinished(string type, bool finish, bool hasReward)
        {
            Debug.Log("IAdsOnVideoFinished-VAdsType:" + type + "-finish:" + finish + "-hasReward:" + hasReward);
        }
    }
}
