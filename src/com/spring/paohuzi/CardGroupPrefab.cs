/*
 * Shows one meld of up to four cards under an action label and a number. Start sets draw depths,
 * turns off the colliders and stacks the four slots downward at 0.7 scale. setInit hides all four
 * slots, then fills them from the bottom slot upward in ascending card type order.
 */
using UnityEngine;
using System.Collections;

namespace com.spring.paohuzi
{
	public class CardGroupPrefab : MonoBehaviour
	{

		public UILabel LabelAction;

		public UILabel LabelNumble;


		public CardPrefab cardPrefab0;

		public CardPrefab cardPrefab1;

		public CardPrefab cardPrefab2;

		public CardPrefab cardPrefab3;

		ArrayList cardPrefabList = new ArrayList (); //自己的牌预设

    /// <summary>
    /// 牌分类型预设
    /// </summary>
    /// <param name="action"></param>
    /// <param name="numble"></param>
    /// <param name="ids"></param>
    public void setInit(string action, string numble, ArrayList ids)
    { //得到手牌

        LabelAction.text = action;
        LabelNumble.text = numble;

        cardPrefab0.gameObject.SetActive(false);
        cardPrefab1.gameObject.SetActive(false);
        cardPrefab2.gameObject.SetActive(false);
        cardPrefab3.gameObject.SetActive(false);

        // n counts down from the bottom slot, so the first card placed goes to cardPrefab3 and the
        // fourth to cardPrefab0. A fifth card finds no slot for n below 0 and is not shown.
        int n = 3;

        // Places cards in ascending c.type order for types 0 to 19; ids with the same type keep
        // their list order, and a card whose type falls outside 0 to 19 is never placed.
        for (int i = 0; i < 20; i++)
        {
            foreach (byte id in ids)
            {
                com.spring.paohuzi.domain.CardData c = new com.spring.paohuzi.domain.CardData();
                c.id = id;

                if (c.type == i)
                {
                    if (n == 0)
                    {
                        cardPrefab0.gameObject.SetActive(true);
                        cardPrefab0.setCard(c);
                    }
                    else if (n == 1)
                    {
                        cardPrefab1.gameObject.SetActive(true);
                        cardPrefab1.setCard(c);
                    }
                    else if (n == 2)
                    {
                        cardPrefab2.gameObject.SetActive(true);
                        cardPrefab2.setCard(c);
                    }
                    else if (n == 3)
                    {
                        cardPrefab3.gameObject.SetActive(true);
                        cardPrefab3.setCard(c);
                    }

                    n--;
                }
            }
        }

    }

    void Start()
    {
			
			cardPrefab0.setIndexer (2);
			cardPrefab1.setIndexer (3);
			cardPrefab2.setIndexer (4);
			cardPrefab3.setIndexer (5);


			cardPrefabList.Add (cardPrefab0);
			cardPrefabList.Add (cardPrefab1);
			cardPrefabList.Add (cardPrefab2);
			cardPrefabList.Add (cardPrefab3);

	

			for (int i = 0; i < cardPrefabList.Count; i++) {
				CardPrefab cardPrefab = (CardPrefab)cardPrefabList [i];
				cardPrefab.colliderEnabled (false);
				// Stacks the slots 36 units apart from y = -30, so slots 0 to 3 sit at -30, -66,
				// -102 and -138.
				cardPrefab.transform.localPosition = new Vector3 (0, -36 * i - 30, 0);
				cardPrefab.transform.localScale = new Vector3 (.7f, .7f, 1f);
            }

        }
    }
}
