/*
 * Declares the app-wide settings as DataField entries, each with a server key and a default that
 * stands until a settings sync overwrites it. SettingsSynchronizer passes GameSettingFields to
 * DataUtil.StoreData, which copies over only the listed fields whose keys appear in the server's
 * settings object. Readers unbox Value to a fixed type, such as int for the intervals and bool for
 * ForceAppUpdate, so a stored value must keep that boxed type.
 */
namespace ServiceManager
{    
    public class BaseSettings{

		/// <summary>
		/// Read as bool by DataUtil.SettingsSyncAvailable, where true allows a settings sync
		/// regardless of the time since the last one.
		/// </summary>
		public static DataField ForceAppUpdate = new DataField("force_app_update", false);
		public static DataField ForceFBLogin = new DataField("force_fb_login", false);

		/// <summary>
		/// Seconds that must pass after a successful settings sync before SettingsSynchronizer
		/// syncs again; with 5 and a last sync at 1000, a call at 1005 waits and one at 1006 syncs.
		/// </summary>
		public static DataField SyncSettingsInterval = new DataField("sync_settings_interval", 5);
		public static DataField SyncDataInterval = new DataField("sync_data_interval", 10);
		public static DataField ShowRatingInterval = new DataField("show_rating_interval", 8);
		
		public static DataField MinVersion = new DataField("android_min_version", string.Empty, false);
		public static DataField WrongVersions = new DataField("android_wrong_versions", string.Empty, false);
		public static DataField NoDataSyncVersions = new DataField("no_data_sync_versions", string.Empty, false);

        public static DataField LandingPageUrl = new DataField("landing_page_url", string.Empty, false);        
        public static DataField FBUrl = new DataField("fb_url", "https://www.facebook.com/ExampleStudio", false);
		public static DataField FBSharer= new DataField("fb_sharer", "http://www.facebook.com/sharer.php?u=", false);
		public static DataField AndroidUrl = new DataField("android_url", string.Empty, false);  
		public static DataField IOSUrl = new DataField("ios_url", string.Empty, false);  		
        public static DataField AmazonUrl = new DataField("amazon_url", string.Empty, false);  

        public static DataField AndroidProUrl = new DataField("android_pro_url", string.Empty, false);  
		public static DataField IOSProUrl = new DataField("ios_pro_url", string.Empty, false);  
		public static DataField AmazonProUrl = new DataField("amazon_pro_url", string.Empty, false);  

        public static DataField IOSMoreAppUrl = new DataField("ios_more_app_url", "https://itunes.apple.com/developer/example-developer/id000000000", false);  
        public static DataField AndroidMoreAppUrl = new DataField("android_more_app_url", "https://play.google.com/store/apps/developer?id=ExampleStudio", false);  
        /// <summary>
        /// URL that TrackingController fetches for the device's IP and country.
        /// </summary>
        public static DataField LocationAPI = new DataField("location_api", "http://ipinfo.io/json", false);  

        public static DataField PrivateDomain = new DataField("private_domain", "https://api.promo-studio.example", false);
        public static DataField PublicDomain = new DataField("public_domain", "http://www.promo-studio.example", false);    
    
        public static DataField SyncStoreItemsInterval = new DataField("sync_storeitems_interval", 3600);

        public static DataField MaxCoversDownload = new DataField("max_covers_download", 1000);
        public static DataField MaxContentsDownload = new DataField("max_contents_download", 1);

        public static DataField UnlockingDebugModeSpell = new DataField("unlocking_debug_mode_spell", "debugexample");

        public static DataField CheckSubscriptionInterval = new DataField("check_subscription_interval", 3600);

        public static DataField QuoteTotalNumber = new DataField("quote_total_number", 10.0f);

        public static DataField DefaultMail = new DataField("default_mail", "noreply@promo-studio.example", false);

        /// <summary>
        /// Seconds the app must stay in the background before a resume counts as another play in
        /// TrackingController.
        /// </summary>
        public static DataField BackroundMinimumTime = new DataField("backround_minimum_time", 60);

        /// <summary>
        /// Seconds between location refreshes in TrackingController once a first refresh has
        /// succeeded.
        /// </summary>
        public static DataField RefreshLocationInterval = new DataField("refresh_location_interval", 86400);     

        public static DataField AnyAdsLimitTime = new DataField("any_ads_limit_time", 10);
        public static DataField ListIgnoreIPs = new DataField("list_ignore_ips", string.Empty, false);
        public static DataField EnableAds = new DataField("enable_ads", true);
        /// <summary>
        /// DataUtil.IsDebugStat compares this with the stored device UUID; an empty value never
        /// matches.
        /// </summary>
        public static DataField DebugUUID = new DataField("debug_uuid", string.Empty);    
    
        /// <summary>
        /// The fields StoreData fills from synced settings; FBSharer, PrivateDomain, PublicDomain,
        /// CheckSubscriptionInterval and AnyAdsLimitTime are not in this array, so this StoreData
        /// pass leaves them at their defaults.
        /// </summary>
        public static DataField[] GameSettingFields = {LandingPageUrl,             
            FBUrl, AndroidProUrl, IOSProUrl, AmazonProUrl,
			AndroidUrl, IOSUrl, AmazonUrl, 
            IOSMoreAppUrl, AndroidMoreAppUrl, LocationAPI, 
			ForceAppUpdate, ForceFBLogin, SyncSettingsInterval, SyncDataInterval, 
			ShowRatingInterval, MinVersion, WrongVersions,
			NoDataSyncVersions, SyncStoreItemsInterval,            
			MaxCoversDownload, MaxContentsDownload, UnlockingDebugModeSpell,            
            QuoteTotalNumber, DefaultMail, BackroundMinimumTime, RefreshLocationInterval,
            ListIgnoreIPs, EnableAds,  DebugUUID,
		}; 

    }
}
