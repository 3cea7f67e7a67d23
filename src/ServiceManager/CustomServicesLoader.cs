/*
 * Keeps a loader alive across scene loads that instantiates the ads and Parse prefabs, then
 * initializes the Facebook wrapper.
 */
using UnityEngine;

namespace ServiceManager {
	public class CustomServicesLoader : MonoBehaviour
	{

		public GameObject CrossPromoManager;
		public GameObject ParseInitialize;
		public GameObject AdsManager;


	
	
	
		// Use this for initialization
		void Awake () {
			// If more than one loader exists, this one is destroyed before spawning anything, so a
			// reloaded scene doesn't duplicate services.
			if( FindObjectsOfType(typeof(CustomServicesLoader)).Length > 1 ) {
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
			LoadServicesFromPrefab();
            FacebookWrapper.Instance.Init();
		}
	
		private void LoadServicesFromPrefab(){
			Instantiate (AdsManager);
			Instantiate (ParseInitialize);
		}
	
	}
}
