/*
 * Keeps one persistent AdMob interstitial across scenes and reports its open, close and
 * load-failure events to registered listeners. Awake keeps only the first instance, builds the ad
 * through InitInterstitial, then starts a loop that calls RequestInterstitial every 30 seconds. A
 * load is requested only when no ad is ready. Show plays the ad only when CanShow reports it
 * loaded. When the ad closes, HandleAdClosed destroys it, builds a fresh one and requests again at
 * once. The ad unit id comes from the Android fields, with a backup id used in backup mode.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;

namespace ServiceManager
{
    public class IAdmobWrapper : MonoBehaviour
    {
        public string iOSAdUnitId;

        public string AndroidAdUnitId;

        public string iOSBackupAdUnitId;

        public string AndroidBackupAdUnitId;

        private InterstitialAd interstitial;

        private IAdsListenerManager iAdsListenerManager = new IAdsListenerManager();

        /// <summary>
        /// Cached by the Instance getter after its first successful scene search.
        /// </summary>
        private static IAdmobWrapper myInstance;

        void Awake()
        {
            // A second copy, such as one in a reloaded scene, destroys its whole GameObject, so
            // only the first instance loads ads.
            if (FindObjectsOfType(GetType()).Length > 1)
            {
                Destroy(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
                InitInterstitial();
                StartCoroutine("IELoadInterstitial");
            }
            
        }

        public static IAdmobWrapper Instance
        {
            get
            {
                // If no instance exists yet, the search returns null and is retried on the next
                // access.
                if (myInstance == null)
                {
                    myInstance = FindObjectOfType(typeof(IAdmobWrapper)) as IAdmobWrapper;
                }
                return myInstance;
            }
        }

        IEnumerator IELoadInterstitial()
        {
            while (true)
            {
                RequestInterstitial();
                yield return new WaitForSeconds(30);
            }
        }

        private void InitInterstitial()
        {
            // Backup order: a non-blank settings value first, then the inspector's
            // AndroidBackupAdUnitId; outside backup mode the primary id is used.
            bool mIsAdModBackupMode = AdsUtil.IsAdModBackupMode();
            string adUnitId = AndroidAdUnitId;
            if (mIsAdModBackupMode)
            {
                // Trimmed so that a value made only of spaces counts as empty and falls through to
                // the inspector id.
                string adsUnitId = IAdsSettings.AndroidBackUpIAdId.Value.ToString().Trim();
                if (!adsUnitId.Equals(string.Empty))
                {
                    adUnitId = adsUnitId;
                }
                else
                {
                    adUnitId = AndroidBackupAdUnitId;
                }
               
            }
            // The ad and its handlers are created only while there is none, so repeated calls never
            // attach duplicate handlers.
            if (interstitial == null)
            {
                // Create an interstitial.
                interstitial = new InterstitialAd(adUnitId);
                interstitial.OnAdClosed += HandleAdClosed;
                interstitial.OnAdFailedToLoad += HandleAdFailedToLoad;
                interstitial.OnAdLeavingApplication += HandleAdLeftApplication;
                interstitial.OnAdLoaded += HandleAdLoaded;
                interstitial.OnAdOpening += HandleAdOpened;

            }
        }

        private void RequestInterstitial()
        {
            Debug.Log("RequestInterstitial");
            // A loaded ad is left alone, so the periodic loop only retries when nothing is ready
            // and never replaces a waiting ad.
            if (!interstitial.IsLoaded())
            {
                AdRequest request = new AdRequest.Builder().Build();
                interstitial.LoadAd(request);
            }
        }

        public void AddListener(IAdsListener listener)
        {
            iAdsListenerManager.AddListener(listener);
        }

        public void RemoveListener(IAdsListener listener)
        {
            iAdsListenerManager.RemoveListener(listener);
        }

        /// <summary>
        /// The argument is not read; every registered listener is removed.
        /// </summary>
        public void ClearListener(IAdsListener listener)
        {
            iAdsListenerManager.ClearListener();
        }

        public bool CanShow()
        {
            // Any exception from the ad object, including one raised when interstitial is null, is
            // logged and treated as not ready.
            try
            {
                return interstitial.IsLoaded();
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
                return false;
            }

        }

        public void Show()
        {
            if (CanShow())
            {
                Debug.Log("iChartBoost-Show");
                interstitial.Show();
            }
        }

        public void HandleAdClosed(object sender, EventArgs args)
        {
            print("Interstitial AdClosed");
            // Listeners are notified before the ad is torn down and rebuilt.
            iAdsListenerManager.OnClosed(IAdsType.IAdMob);
            // Reloads as soon as the ad closes, so the next show does not wait for the 30-second
            // loop. An interstitial is single-use, so a new one is made first.
            interstitial.Destroy();
            interstitial = null;
            InitInterstitial();
            RequestInterstitial();
        }

        public void HandleAdClosing(object sender, EventArgs args)
        {
            print("Interstitial AdClosing");

        }

        public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            // Only the failure is reported; the next load attempt comes from the 30-second loop.
            iAdsListenerManager.OnAdFailedToLoad(IAdsType.IAdMob, args.Message);

        }

        public void HandleAdLeftApplication(object sender, EventArgs args)
        {
            print("Interstitial AdLeftApplication");
        }

        public void HandleAdLoaded(object sender, EventArgs args)
        {
            print("Interstitial AdLoaded");
            
        }

        public void HandleAdOpened(object sender, EventArgs args)
        {
            print("Interstitial AdOpened");
            // Listeners such as IAdsManager count the show here, on opening rather than on close.
            iAdsListenerManager.OnOpened(IAdsType.IAdMob);
        }
    }
}
