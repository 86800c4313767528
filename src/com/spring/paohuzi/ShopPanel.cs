/*
 * Lists the goods in Game.game.shopPropDict as rows under grid and drives a purchase. Each
 * enabling refreshes every row with current data, creating rows only for goods ids it has not
 * seen. The BuyShop listener lives only while the panel is enabled. setBuyGoods remembers the
 * choice and opens a prompt whose ok button sends buyGoods back to this object, which sends the
 * request; the reply shows the result and asks for the item list again.
 */
using System.Collections.Generic;
using UnityEngine;
using ALMETRA.Operations;
using com.spring.paohuzi.socket;
using com.spring.paohuzi.domain;
using garnotix.units;

namespace com.spring.paohuzi
{
	/// <summary>
	/// Shop: one item per goods from the GetShop reply; buying asks first, then sends BuyShop and
	/// refreshes the player's items.
	/// </summary>
	public class ShopPanel : MonoBehaviour {
		public Transform grid;
		private Dictionary<int, GoodsItemPrefab> goodsItems = new Dictionary<int, GoodsItemPrefab>();
		/// <summary>
		/// The goods chosen last; buyGoods reads it, so a second choice made before confirming
		/// replaces the first.
		/// </summary>
		private GoodsData goods;

		void OnEnable() {
			PhotonClient.addOpListener(OperationCode.BuyShop, responseBuyShop);
			foreach (GoodsData data in Game.game.shopPropDict.Values) {
				GoodsItemPrefab item;
				if (!goodsItems.TryGetValue(data.id, out item)) {
					GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/GoodsItemPrefab"));
					go.name = "item" + data.id;
					go.transform.parent = grid;
					// Rows stack 100 units apart in creation order, e.g. the second row sits at
					// y=-100.
					go.transform.localPosition = new Vector3(0, -100 * goodsItems.Count, 0);
					go.transform.localScale = new Vector3(1, 1, 1);
					item = go.GetComponent<GoodsItemPrefab>();
					goodsItems.Add(data.id, item);
				}
				item.Init(data, this);
			}
		}

		void OnDisable() {
			PhotonClient.removeOpListener(OperationCode.BuyShop, responseBuyShop);
		}

		public void setBuyGoods(GoodsData goods) {
			this.goods = goods;
			Game.game.choosePrompt("是否花费" + goods.priceText + "购买" + goods.functionText + "？", "buyGoods", "", gameObject);
		}

		void buyGoods() {
			UserClient.BuyShop(goods.id);
		}

		void responseBuyShop(int code, PhotonData data) {
			if (code == 0) {
				Game.game.commonPrompt("购买成功", "", null);
			} else {
				// A nonzero code is shown as the description of the matching ReturnCode value.
				Game.game.commonPrompt(((ReturnCode)code).GetEnumDescription(), "", null);
			}
			// The item list is requested after a failure too, so owned items reload either way.
			UserClient.GetItems();
		}
	}
}
