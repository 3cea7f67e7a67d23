/*
 * Decides whether an interstitial may be shown and routes the request to the AdMob wrapper, acting
 * as that wrapper's listener. Awake keeps one persistent instance and registers it with
 * IAdmobWrapper.Instance, so the wrapper must already exist at that point. Show checks a global
 * switch, the priority list, a per-interstitial cooldown and a cooldown shared by all ad kinds. It
 * then stamps both timestamps and shows AdMob if that entry is listed and an ad is loaded.
 * ShowWithPlayCount and ShowOnStart count calls in persistent prefs and call Show every Nth time.
 * The callback stored by Show runs once, when the ad closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ServiceManager
{
	public class IAdsManager : MonoBehaviour ,IAdsListener
    {
        public bool AutoCounts = true;

        /// <summary>
        /// Replaced by every Show call that passes the global switch, even one that then shows
        /// nothing.
        /// </summary>
        private Action<string> _onShowFinish;

        private static IAdsManager myInstance; 

        void Awake()
        {
            if (FindObjectsOfType(GetType()).Length > 1)
            {
                Destroy(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
                AddListener();
            }
        }


        private void AddListener()
        {
            IAdmobWrapper.Instance.AddListener(this);
        }

        public static IAdsManager Instance
        {
            get
            {
                if (myInstance == null) {
                    myInstance = FindObjectOfType(typeof(IAdsManager)) as IAdsManager;
                }
                return myInstance;
            }
        }

        public bool CanShow()
        {
            bool canShow = false;
            // Only the AdMob wrapper is consulted, so this equals its CanShow.
            canShow = canShow || IAdmobWrapper.Instance.CanShow();
            return canShow;
        }

        public bool Show(Action<string> onShowFinish = null, int limitAdsTime =-1, int anyAdsLimitTime = -1)
        {
            if (!AdsUtil.IsShowIAds())
                return false;
            this._onShowFinish = onShowFinish;
            List<DataField> iAdsList = IAdsUtil.ListAds;
            if (iAdsList == null)
                return false;
            int curTime = Util.GetCurrentSecondTime();
            // -1 means the configured limit is used instead.
            if (limitAdsTime == -1)
            {
                limitAdsTime = (int)IAdsSettings.LimitIAdsTime.Value;
            }
            int gapTimeIAds = curTime - IAdsUtil.lastShowTime;
            // Worked case: limit 60, last show at 1000, now 1030 gives a gap of 30, which blocks.
            // A gap of 0 or less does not block.
            if (gapTimeIAds < limitAdsTime && gapTimeIAds > 0)
            {
                return false;
            }
            if (anyAdsLimitTime == -1)
            {
                anyAdsLimitTime = (int)BaseSettings.AnyAdsLimitTime.Value;
            }
            int gapTimeAds = curTime - AdsUtil.anyAdsLastShowTime;
            if (gapTimeAds < anyAdsLimitTime && gapTimeAds > 0)
            {
                return false;
            }
            // Both stamps are written before checking for a loaded ad, so a call that finds none
            // still starts both cooldowns.
            IAdsUtil.lastShowTime = curTime;
            AdsUtil.anyAdsLastShowTime = curTime;

            bool canShow = CanShow();
            Debug.Log("iAds Show-canShow:" + canShow);
            for (int i = 0; i < iAdsList.Count; i++)
            {
                DataField adData = iAdsList[i];
                // Only the entry whose key matches the AdMob priority key can trigger a show; all
                // other entries are skipped.
                if (adData.Key==IAdsSettings.PrioIAdmob.Key)
                {
                    if (canShow && IAdmobWrapper.Instance.CanShow())
                    {
                        IAdmobWrapper.Instance.Show();
                        return true;
                    }
                }
            }
            return false;
        }


        public bool ShowWithPlayCount(Action<string> onShowFinish = null, int showAdInterval = -1,int limitAdsTime = -1)
        {
            int intervalCount = ExtendedPlayerPrefs.GetInt("key_show_iad_play_count", 0);
            // The counter grows even when auto-show is off, so it keeps its place in the cadence.
            intervalCount++;
            ExtendedPlayerPrefs.SetInt("key_show_iad_play_count", intervalCount);
            if (showAdInterval == -1)
            {
                showAdInterval = (int)IAdsSettings.ShowIAdsInterval.Value;
            }
            // With interval 3, shows happen on counts 3, 6 and 9. An interval of 0 makes the
            // modulo throw DivideByZeroException.
            bool result = (intervalCount % showAdInterval == 0 && (bool)IAdsSettings.IsAutoShowIAds.Value);
            if (result)
            {
                // Only limitAdsTime is passed on, so the shared cooldown always uses its
                // configured value.
                return Show(onShowFinish, limitAdsTime);
            }
            return false;
        }

        public void ShowOnStart(Action<string> onShowFinish = null, int showAdInterval = -1, int limitAdsTime = -1)
        {
            // Uses its own prefs key, so the start cadence runs apart from the play-count cadence.
            int intervalCount = ExtendedPlayerPrefs.GetInt("key_show_on_start_count", 0);
            intervalCount++;
            ExtendedPlayerPrefs.SetInt("key_show_on_start_count", intervalCount);
            if (showAdInterval == -1)
            {
                showAdInterval = (int)IAdsSettings.ShowIAdsOnStartInterval.Value;
            }
            bool result = (intervalCount % showAdInterval == 0 && (bool)IAdsSettings.IsAutoShowIAds.Value);
            if (result)
            {
                // The result is dropped; callers learn of a show only through the callback.
                Show(onShowFinish, limitAdsTime);
            }
        }

        public void OnInit(IAdsType type, bool success)
        {
            Debug.Log("IAdsType-type:" + type + "-success:" + success);
        }

        public void OnAdFailedToLoad(IAdsType type, string message)
        {
            Debug.Log("IAdsType-type:" + type + "-message:" + message);
        }

        public void OnClosed(IAdsType type)
        {
            Debug.Log("OnClosed-type:" + type);
            // Cleared after the call, so a later close without a new Show does not invoke it
            // again.
            if (!object.ReferenceEquals(_onShowFinish, null))
            {
                _onShowFinish(type.ToString());
                _onShowFinish = null;
            }
        }

        public void OnOpened(IAdsType type)
        {
            Debug.Log("OnOpened-type:" + type);
            if (AutoCounts)
            {
                // AutoCounts lets callers turn off this automatic count of opened ads.
                IAdsUtil.IncreaseIAdsCount(type);
            }
        }
    }

}
