/*
 * Fills a shop entry's function and price labels from a GoodsData, and buyShop hands that goods to
 * the ShopPanel. A null goods leaves the labels and the stored references unchanged.
 */
using UnityEngine;
using com.spring.paohuzi.domain;

namespace com.spring.paohuzi
{
	public class GoodsItemPrefab : MonoBehaviour {
		public UILabel functionLabel;
		public UILabel priceLabel;
		private GoodsData mgoods;
		private ShopPanel shopPanel;


		public void Init(GoodsData goods,ShopPanel shopPanel) {
			if(goods!=null) {
				this.mgoods=goods;
				this.shopPanel = shopPanel;
				functionLabel.text = goods.functionText;
				priceLabel.text=  goods.priceText;
			}
		}
		/*
		 * 跳转到确认界面
		 */
		private void buyShop() {
			shopPanel.setBuyGoods(mgoods);
		}
	}
}
