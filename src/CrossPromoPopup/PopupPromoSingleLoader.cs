using UnityEngine;
using UnityEngine.UI;

namespace CrossPromoPopup{
	/// <summary>
	/// Shows one promo: its image and name; a tap opens its link.
	/// </summary>
	public class PopupPromoSingleLoader : PopupLoader
	{
		public GameObject ItemView;
		public PromoItem PromoItem;

		public override void Start(){
			base.Start();
			ShowPromo(ItemView, PromoItem);
		}

		/// <summary>
		/// The view holds a Button and an Image, and a Text for the name.
		/// </summary>
		public static void ShowPromo(GameObject view, PromoItem promoItem){
			view.name = promoItem.Name;
			view.GetComponent<Image>().sprite = promoItem.MyImageSprite;
			view.GetComponentInChildren<Text>().text = promoItem.Name;
			view.GetComponent<Button>().onClick.AddListener(delegate {
				Application.OpenURL(promoItem.PromoUrl);
			});
		}
	}
}
