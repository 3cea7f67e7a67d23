namespace ServiceManager
{
    /// <summary>
    /// Remote interstitial settings; the keys are columns of the Parse Settings row. Times are in
    /// seconds.
    /// </summary>
    public class IAdsSettings
    {
        public static readonly DataField AndroidBackUpIAdId = new DataField("android_backup_iad_id", string.Empty, false);
        public static readonly DataField LimitIAdsTime = new DataField("limit_iads_time", 60);

        /// <summary>
        /// 0 switches AdMob off; among networks that are on, a lower number shows first.
        /// </summary>
        public static readonly DataField PrioIAdmob = new DataField("prio_iadmob", 1);
        public static readonly DataField ShowIAdsInterval = new DataField("show_iads_interval", 3);
        public static readonly DataField IsAutoShowIAds = new DataField("is_auto_show_iads", true);
        public static readonly DataField ShowIAdsOnStartInterval = new DataField("show_iads_on_start_interval", 2);
        public static readonly DataField IsAdMobBackupMode = new DataField("is_admob_backup_mode", false);

        public static readonly DataField[] DataFields = { AndroidBackUpIAdId, LimitIAdsTime, PrioIAdmob,
            ShowIAdsInterval, IsAutoShowIAds, ShowIAdsOnStartInterval, IsAdMobBackupMode
        };
    }
}
