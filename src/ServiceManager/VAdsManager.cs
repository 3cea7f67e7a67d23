using System;
using UnityEngine;

namespace ServiceManager
{
    /// <summary>
    /// Video ads, played through VUnityAdsWrapper. onFinish gets the network, whether the video
    /// played to its end, and whether it earned a reward (a rewarded video played to its end).
    /// </summary>
    public class VAdsManager : Singleton<VAdsManager>
    {
        private int lastShowTime = 0;

        public bool CanShow()
        {
            return VUnityAdsWrapper.Instance.CanShow();
        }

        public bool Show(Action<string, bool, bool> onFinish = null, bool isRewarded = false)
        {
            if (!CanShow())
                return false;
            VUnityAdsWrapper.Instance.Show(delegate (bool finished)
            {
                if (onFinish != null)
                {
                    onFinish("VUnityAds", finished, isRewarded && finished);
                }
            });
            return true;
        }

        /// <summary>
        /// Counts every call in its own saved count and shows on every showAdInterval-th one,
        /// unless the last video was less than limitAdsTime seconds ago.
        /// </summary>
        public bool ShowWithPlayCount(Action<string, bool, bool> onFinish, bool isRewarded, int showAdInterval, int limitAdsTime)
        {
            int intervalCount = ExtendedPlayerPrefs.GetInt("key_show_vad_play_count", 0);
            intervalCount++;
            ExtendedPlayerPrefs.SetInt("key_show_vad_play_count", intervalCount);
            if (intervalCount % showAdInterval != 0)
                return false;
            int curTime = Util.GetCurrentSecondTime();
            int gapTime = curTime - lastShowTime;
            if (gapTime < limitAdsTime && gapTime > 0)
                return false;
            lastShowTime = curTime;
            return Show(onFinish, isRewarded);
        }
    }
}
