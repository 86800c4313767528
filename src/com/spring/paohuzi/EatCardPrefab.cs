/*
 * Shows one group's cards as a column and, when clicked, records the choice with RoomPanelOL.
 * Choices kept from earlier levels stop at countId. Then either the group's nested options open in
 * the next row, or the eat is sent when there are none.
 */
using UnityEngine;
using com.spring.paohuzi.domain;
namespace com.spring.paohuzi
{
	public class EatCardPrefab : MonoBehaviour {
		private CardList cardList;
		private RoomPanelOL roomPanelOL;
		private EatCardListPrefab nextEatCardList;
		private int countId;
	
		public void setInit(CardList cl,RoomPanelOL rpOl,EatCardListPrefab ec,int cid) {
			countId = cid;
			cardList =cl;
			roomPanelOL = rpOl;
			nextEatCardList = ec;
			int j=0;
			// Cards are drawn by type from 19 down to 0, so a card whose type falls outside that
			// range is never drawn. Each drawn card sits 30 lower and one depth higher than the
			// one before.
			for(int k=19;k>=0;--k) {
				for(int i=0;i<cardList.cardIds.Count;++i) {
					byte cardId = (byte)cardList.cardIds[i];
					CardData card = new CardData();
					card.id = cardId;
					if(card.type == k) {
						if(i== 0) card.isAlpha = true;
						GameObject go = (GameObject)Instantiate (Resources.Load ("Prefabs/cardPrefab"));
						go.transform.parent = transform;
						CardPrefab cardPrt = go.GetComponent<CardPrefab> ();
						cardPrt.InitCard (card, j+1, new Vector3 (0, 30-j*30, 0), new Vector3 (0.3f , 0.3f , 1));
						j++;
					}
				}
			}
			// The collider gives the column an area that receives the click.
			BoxCollider box = gameObject.AddComponent<BoxCollider>();
			box.size = new Vector3(30,100,0);
		}
		/**
		 * 点击碰
		 */
		private void OnClick() {
			if(enabled) {
				//先删除多与的碰牌id
				for(int i=roomPanelOL.eatIds.Count-1;i>=countId;--i) {
					roomPanelOL.eatIds.RemoveAt(i);
				}
				roomPanelOL.eatID(cardList.ItemId);
				if(cardList.cardLists.Count > 0) {
					nextEatCardList.clear();
					nextEatCardList.setInit(cardList.cardLists);
				} else {
					roomPanelOL.sendEat();
				}

			}
		}
	}
}
