/*
 * Lays out one row of choosable card groups and chains rows to the left. setInit sizes the
 * background to the group count, moves the next row just left of this one and creates an
 * EatCardPrefab for each group. Each of those is handed the next row, so a click can open nested
 * choices there. clear removes this row's groups and then clears and hides every row after it.
 */
using UnityEngine;
using System.Collections.Generic;
using com.spring.paohuzi.domain;
namespace com.spring.paohuzi
{
	public class EatCardListPrefab : MonoBehaviour {
		public UILabel label;
		public UISprite groundSprite;
		public Transform grid;
		public RoomPanelOL roomPanelOL;
		public int width;
		public EatCardListPrefab nextEatCardList;//往左推
		public int countId;

		public void setInit(List<CardList> eatCardList) {
			gameObject.SetActive(true);
			groundSprite.width = 35*eatCardList.Count + 60;
			width = groundSprite.width;
			label.transform.localPosition = new Vector3(-groundSprite.width/2, label.transform.localPosition.y,0);
			if(nextEatCardList != null) {
				nextEatCardList.transform.localPosition=  new Vector3(transform.localPosition.x - width ,0,0);
			}
			// Width is 35 per group plus 60, and the spacing is minus the width divided by count
			// plus one. For 3 groups the width is 165 and the spacing is -41 after integer
			// division, so the groups sit at x -41, -82 and -123.
			int spaceWidth = -width/(eatCardList.Count + 1);
			for(int i=0;i<eatCardList.Count;++i) {
				CardList cardList = eatCardList[i];
				GameObject ob = new GameObject();
				EatCardPrefab eatCardPre = ob.AddComponent<EatCardPrefab>();
				ob.transform.parent = grid;
				ob.transform.localScale = Vector3.one;
				ob.transform.localPosition = new Vector3((i+1)*spaceWidth,-10,0);
				eatCardPre.setInit(cardList,roomPanelOL,nextEatCardList,countId);
			}
		}
		/**
		 * 抹除
		 */
		public void clear() {
			for(int i=grid.childCount-1;i>=0;--i) {
				Transform tran = grid.GetChild(i);
				Destroy(tran.gameObject);
			}
			if(nextEatCardList != null) {
				nextEatCardList.clear();
				nextEatCardList.gameObject.SetActive(false);
			} 
			gameObject.SetActive(false);
		}
	}
}
