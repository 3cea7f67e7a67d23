/*
 * Starts the service singletons: Awake destroys this object when another LoadService exists, keeps
 * it across scene loads and initializes SettingsSynchronizer first; Start initializes the others,
 * and TestAds only when DataUtil.IsDebugStat holds.
 */
using UnityEngine;

namespace ServiceManager
{
    public class LoadService : MonoBehaviour {
   
        void Awake () {

            if(FindObjectsOfType(typeof(LoadService)).Length > 1){
                Destroy(gameObject);
            }
    
            DontDestroyOnLoad(gameObject);

			Singleton<SettingsSynchronizer>.Instance.Init();			
        }
      
		void Start () {
			Singleton<UserDataSynchronizer>.Instance.Init();
			Singleton<TrackingController>.Instance.Init();                       
			Singleton<IAPDataSynchronizer>.Instance.Init();

            if(DataUtil.IsDebugStat()){
                Singleton<TestAds>.Instance.Init();
            }
		}   
    }
}
