/*
 * Shows cross-promotion popups: each method activates the shared popup holder, instantiates a
 * prefab from OverlayManager under it and hands the promo data to the loader component on the new
 * instance. The single and multi variants differ only in prefab, loader type and whether one item
 * or a list is passed.
 */
using UnityEngine;
using System.Collections.Generic;
using CrossPromoPopup;

namespace CrossPromoPopup{    
	public static class PopupUtil
	{	
		public static void LoadPopupPromoSingle( PromoItem promoItem){
			OverlayManager.Instance.PopupHolder.gameObject.SetActive(true);
			Debug.Log("LoadPopupPromoSingle");	
			GameObject go = (GameObject)GameObject.Instantiate(OverlayManager.Instance.PopupPromoSinglePrefab);					
			// Passing false keeps the prefab's local layout relative to the holder instead of
			// preserving its world position.
			go.transform.SetParent(OverlayManager.Instance.PopupHolder, false);
			PopupPromoSingleLoader loader = go.GetComponent<PopupPromoSingleLoader>();
			loader.PromoItem = promoItem;
		}

		public static void LoadPopupPromoMulti( List<PromoItem> promoItems){	
			OverlayManager.Instance.PopupHolder.gameObject.SetActive(true);
			Debug.Log("LoadPopupPromoMulti");	
			GameObject go = (GameObject)GameObject.Instantiate(OverlayManager.Instance.PopupPromoMultiPrefab);					
			go.transform.SetParent(OverlayManager.Instance.PopupHolder, false);
			PopupPromoMultiLoader loader = go.GetComponent<PopupPromoMultiLoader>();
			loader.PromoItems = promoItems;
		}
	}
}
