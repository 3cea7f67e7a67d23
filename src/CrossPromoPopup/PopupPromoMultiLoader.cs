/*
 * After the base popup start, Start makes one copy of ItemPrefab under ItemHolder for each
 * PromoItem and fills it through PopupPromoSingleLoader.ShowPromo; PromoItems must be set before
 * Start runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CrossPromoPopup{
	/// <summary>
	/// Shows several promos, one item view each.
	/// </summary>
	public class PopupPromoMultiLoader : PopupLoader
	{
		public Transform ItemHolder;
		public GameObject ItemPrefab;
		public List<PromoItem> PromoItems;

		public override void Start(){
			base.Start();
			foreach(PromoItem promoItem in PromoItems){
				GameObject view = (GameObject)Instantiate(ItemPrefab);
				view.transform.SetParent(ItemHolder, false);
				PopupPromoSingleLoader.ShowPromo(view, promoItem);
			}
		}
	}
}
