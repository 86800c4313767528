/*
 * One column of the hand holding up to three cards in cardPreList, with index 0 lowest on screen.
 * Dropping a dragged card calls hasAddCard, which either moves a card in from its old column or
 * swaps card data with the card at the drop height. Removing a card restacks the column and starts
 * handCardSort, which gathers every non-empty column under the shared parent and packs them into
 * consecutive columns. Game.isCardSort keeps to one pending sort.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.spring.paohuzi.socket;

namespace com.spring.paohuzi
{
    /// <summary>
    /// 牌放置位置类.获取牌的放位置
    /// </summary>
	public class CardPosition : MonoBehaviour {


		public List<CardPrefab> cardPreList = new List<CardPrefab>(); //该位置保存的放置牌

		Vector2 curMousePosition = new Vector2 (0, 0);


		Game game = null; //Game 类

		Vector3 parentPosition; //父类放置位置

		float height0 = -8; //1个位置高度,下1个位置距
		float height1 = 52; //2个位置高度,下1个位置距
		float height2 = -228;//3个位置高度,下1个位置距

    /// <summary>
    /// 已有添加牌，通过进入该位置 获取牌 该方法为判断
    /// </summary>
    /// <param name="cardPrefab"></param>
    /// <param name="y"></param>
		public void hasAddCard(CardPrefab cardPrefab, float y) {		

			// A full column whose first card has the NEXT action takes no changes, and the dragged
			// card returns to its resting place.
			if (cardPreList.Count == 3 && cardPreList[0].card.gameAction == (int)CardActCode.NEXT) {
				cardPrefab.recoveryPos();
				return;
			}

				
				int n = cardListPosId(y); //牌列表中的位置

				//插入牌
				if (cardPreList.Count < 3 && !isList(cardPrefab)) {
					// Takes the card out of its previous column first, which may start a resort
					// there, then adds game.selectedCardPre to this column.
					cardPrefab.reMoverCardPosition();
					addCardPrefab(game.selectedCardPre);
					MyTools.PlaySound("Audio/sound/tiaozhengpai", 1, 1);
				} else {
					// When the column is full or already holds this card, the drop swaps card data
					// with the card in the target slot. The CardData values are exchanged, not the
					// objects, and the dragged card snaps back to its resting place showing the
					// other card's data.
					if (n < cardPreList.Count) {
						CardPrefab card = cardPreList[n];
						if (card.card.id != cardPrefab.card.id) {

							
							com.spring.paohuzi.domain.CardData c = card.card.clone();
							card.setCard (cardPrefab.card);
							cardPrefab.setCard (c);

						}
						
					}
					cardPrefab.recoveryPos ();
		} 
	}

		//判断牌是否在数组中
		bool isList(CardPrefab cardPrefab){
			// Membership is decided by card id, not by object.
			foreach (CardPrefab card in cardPreList) {
				if (card.card.id == cardPrefab.card.id) {
					return true;
				}
			}

			return false;
		}

    /// <summary>
    /// 通过上下位置,定义出该位置
    /// </summary>
    /// <param name="y"></param>
	int cardListPosId(float y){
		// Converts screen y to UI units from the screen centre, then buckets it. With height0 -8,
		// height1 52 and height2 -228, y below -236 is slot 0, y above -176 is slot 2, and
		// anything else is slot 1.
		float height = Screen.height / 2;
			y = (y - height) / game.scaleScene;

			if (y < (height2 + height0)) {
				return 0;
			}

			if (y > (height2 + height1)) {
				return 2;
			}

			return 1;
	}


    /// <summary>
    /// 添加牌预设
    /// </summary>
    /// <param name="cardPrefab"></param>
	public void addCardPrefab(CardPrefab cardPrefab) {
			cardPreList.Add (cardPrefab);
			cardPrefab.addCardPosition (this);
			sortingPos ();
	}
    /// <summary>
    /// 添加牌列表
    /// </summary>
    /// <param name="cardPrefabs">CardPrefab的List</param>
	public void addCardPrefabs(List<CardPrefab> cardPrefabs){
			foreach (CardPrefab cardPrefab  in cardPrefabs) {
				cardPreList.Add (cardPrefab);
				cardPrefab.addCardPosition (this);
			}
			sortingPos ();			
	}

    /// <summary>
    /// 移除牌预设
    /// </summary>
    /// <param name="cardPrefab"></param>
	public void reMoveCardPrefab(CardPrefab cardPrefab) {
		// Matches by card id and removes only the first match; the loop breaks right after because
		// the list has changed.
		for (int i = 0; i < cardPreList.Count; i++) {
				CardPrefab card = cardPreList[i];
				if(card.card.id == cardPrefab.card.id){
					cardPreList.Remove(card);
					sortingPos();
				//牌整理 转换位置

				if (enabled && gameObject.activeInHierarchy && !game.isCardSort) {
						game.isCardSort = true;
						StartCoroutine ( handCardSort (transform.parent) );
					}
				break;
				}
		}
	}

    /// <summary>
    /// 牌从手中移除，通过打出该牌
    /// </summary>
	public void reMoveCardPrefabCall() {
		// Empties the list but leaves each card's column reference alone; handCardSort then
		// re-adds the same cards to other columns.
		cardPreList.Clear ();
	}

    //Game 类
	void Start () {
		game = Game.game;
		parentPosition = transform.parent.localPosition;
	}
	

    /// <summary>
    /// 牌路径整理
    /// </summary>
	void sortingPos(){
			// Card i sits 60 units above the card before it, starting 60 below the parent's y, and
			// gets depth index 5 - i. Three cards therefore get y offsets -60, 0 and 60 and
			// indexes 5, 4 and 3, so the lowest card draws on top. saveIndexer lets recoveryPos
			// restore that depth.
			for (int i = 0; i < cardPreList.Count; i++) {
				CardPrefab card = cardPreList [i];
				int index = 5 - i;
				card.setIndexer (index);
				card.saveIndexer(index);
				Vector3 v = transform.localPosition;

				v.y = parentPosition.y - (60 - i * 60);

				v.x = parentPosition.x + v.x;

				card.setPos (v);

			}

	}


    /// <summary>
    /// 牌整理计算
    /// </summary>
    /// <param name="handTransform">手牌的父节点</param>
	public IEnumerator  handCardSort(Transform handTransform){
		yield return new WaitForSeconds (.1f);

		List<List<CardPrefab>> cardList = new List<List<CardPrefab>> ();
		// Every child of the hand is expected to carry a CardPosition. Each non-empty column's
		// cards are copied out and the column emptied, keeping the left-to-right order.
		for (int i = 0; i < handTransform .childCount; i++) {
				Transform tf = handTransform.GetChild (i);
				CardPosition cardPosition = tf.GetComponent<CardPosition> ();
				if (cardPosition.cardPreList.Count > 0) {
						List<CardPrefab> cardPrefabs = new List<CardPrefab> (cardPosition.cardPreList.ToArray ());
						cardList.Add (cardPrefabs);
						cardPosition.reMoveCardPrefabCall ();
				}
		}

		// Packs the columns into consecutive children starting at 5 - (count + 1) / 2 with integer
		// division. Four columns start at child 3 and fill 3 to 6, and one column lands at child
		// 4.
		int startId = 5 - (cardList.Count + 1) / 2;
		for (int i = 0; i < cardList.Count; i++) {
				Transform tf =  handTransform.GetChild (startId + i);
				CardPosition cardPosition = tf.GetComponent<CardPosition> ();
				List<CardPrefab> cardPrefabs = cardList [i];
				cardPosition.addCardPrefabs(cardPrefabs);
		}

			game.isCardSort = false;
	}


	public IEnumerator  handCardAutomatic(Transform handTransform){
			yield return new WaitForSeconds (.1f);

	}
	}
}
