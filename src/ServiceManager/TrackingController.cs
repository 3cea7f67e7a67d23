/*
 * Tracks sessions and location for the user data fields. Play time accumulates between a start or
 * resume and the next pause, and a play is counted at Start and on each resume that follows a long
 * enough background period. Location lookups are tried on Awake and on every focus gain, but fetch
 * only when none has succeeded yet or the refresh interval has passed, storing the IP, country and
 * raw response.
 */
using UnityEngine;
using System.Collections;
using ServiceManager;


namespace ServiceManager{
    public class TrackingController : Singleton<TrackingController>
    {
        /// <summary>
        /// Time of the last start or resume; a pause adds the seconds since then to the play time.
        /// </summary>
        private int startTime;
        private int lastApplicationPausedTime;
  
        public void Init () {
            
        }

        void Awake(){
            DontDestroyOnLoad(this.gameObject);   
            // The engine sends OnApplicationPause(false) just after Awake; timing it from now keeps
            // that launch event from counting a play on top of the one Start counts.
            lastApplicationPausedTime = Util.GetCurrentSecondTime();
            GetLocation();         
        }

        void Start(){
            Debug.Log("PlayTimeTracking-Start");   
            startTime = Util.GetCurrentSecondTime();
            IncreasePlayCountByPausedTime(true);          
        }
    
        void OnApplicationPause(bool pauseStatus) {            
            
            if(!pauseStatus){
                startTime = Util.GetCurrentSecondTime();
                IncreasePlayCountByPausedTime(false);
            }else{

                int pausedTime = Util.GetCurrentSecondTime();
                int spentTime = pausedTime - startTime;
                DataUtil.IncreasePlayTime(spentTime);
                lastApplicationPausedTime = pausedTime;
            }
        }
    
        /// <summary>
        /// onStart counts unconditionally; otherwise a play counts only when the time since the
        /// last pause exceeds BackroundMinimumTime. With the default 60, a pause at 1000 and a
        /// resume at 1045 gives 45 and no count, while a resume at 1100 gives 100 and counts.
        /// </summary>
        void IncreasePlayCountByPausedTime(bool onStart){  
            Debug.Log("PlayTimeTracking-OnApplicationFocus:" + onStart);   //NOTE: onStart doesn't mean it alway = true
            if(onStart){
                DataUtil.IncreasePlayCountByPausedTime();   
            }else{
                int currentTime = Util.GetCurrentSecondTime();                            
                int duration = currentTime - lastApplicationPausedTime;

                if(duration > (int)BaseSettings.BackroundMinimumTime.Value){
                    DataUtil.IncreasePlayCountByPausedTime();   
                }                                
            }
        }

        void OnApplicationFocus(bool focusStatus){
            if(focusStatus){
                GetLocation();    
            }
        }
    
        int lastRefreshLocationTime
        {            
            get{ return ExtendedPlayerPrefs.GetInt("key_last_refresh_location_time", 0);}
            set{ ExtendedPlayerPrefs.SetInt("key_last_refresh_location_time", value);}
        }

        void GetLocation(){        
            int refreshLocationInterval = (int)BaseSettings.RefreshLocationInterval.Value;                                                        
            int currentTime = Util.GetCurrentSecondTime();
            int duration = currentTime - lastRefreshLocationTime;

            // duration equals currentTime only when no refresh time is stored yet (0), so the
            // first lookup runs after half a second; later ones wait 30 seconds once the interval
            // has passed.
            if(duration == currentTime){
                StartCoroutine("IEGetLocation", 0.5f);                                
            }else if(duration > refreshLocationInterval){
                StartCoroutine("IEGetLocation", 30f);                                
            }
        }

        IEnumerator IEGetLocation(float delayTime){
            yield return new WaitForSeconds(delayTime);
            string url = BaseSettings.LocationAPI.Value.ToString();
            WWW www = new WWW(url);
            yield return www;
            if (www.error == null)  {
                string data = www.text;
                bool success = false;
                Hashtable hsData = (Hashtable)JSON.JsonDecode(data, ref success);
                string ip = string.Empty; 
                string country = string.Empty;
                // If the body isn't JSON, the whole text is taken as the IP and the country stays
                // empty; whenever the request succeeds the raw body is stored as Location and the
                // refresh time is saved.
                if(success){                                        
                    if(hsData.ContainsKey("ip")){
                        ip = hsData["ip"].ToString();
                    }
                    if(hsData.ContainsKey("country")){
                        country = hsData["country"].ToString();
                    }
                }else{
                    ip = data;
                }

                BaseUserData.LocalIP.Value = ip;
                BaseUserData.Country.Value = country;
                BaseUserData.Location.Value = data;
                lastRefreshLocationTime = Util.GetCurrentSecondTime();                
            }            
            yield return null;
        }
    }    
}
