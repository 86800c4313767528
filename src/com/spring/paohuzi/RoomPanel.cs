/*
 * Runs this player's side of a card room: it deals the hand onto a ten-column grid, regroups it
 * into columns, locks or unlocks cards, shows the operation buttons and spawns action effects.
 * Deal builds every hand card at once. When animated, it keeps them hidden and starts a dealEffect
 * interval that reveals them one by one. showLowCard then reveals the last card and schedules
 * CardPrefabSort. That rebuilds the hand through Deal1, which groups cards with sortCard and
 * applies locks with handleCard. All of these share cardPrefabList, the live list of hand-card
 * objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using SimpleJson;
using Holoville.HOTween;

using garnotix.units;

using com.spring.paohuzi.domain;
using com.spring.paohuzi.effect;

namespace com.spring.paohuzi
{
    public class RoomPanel : MonoBehaviour
    {
        public const int STATE_ROUND_INIT = 0;
        public const int STATE_ROUND_PREPARE = 1;
        public const int STATE_ROUND_WAIT = 2;
        public const int STATE_ROUND_START = 3;
        public const int STATE_ROUND_PLAYING = 4;
        public const int STATE_BALANCE_INIT = 5;
        public const int STATE_BALANCE = 6;

        public int curState;
        public int nextState;

        /// <summary>
        /// Filled by no method in this class.
        /// </summary>
        public Dictionary<int, PlayerData> playerDict = new Dictionary<int, PlayerData>();

        private int _curActorNr;

        public int curActorNr
        {
            get { return _curActorNr; }
        }


        private CardPrefab _curCardPrefab;

        public CardPrefab curCardPrefab
        {
            get { return _curCardPrefab; }
        }

        public PlayerData myPlayer;
        /// <summary>
        /// This player's hand-card objects, in dealt order after Deal and in column order after
        /// Deal1; dealEffect and showLowCard index into it by position.
        /// </summary>
        private List<CardPrefab> cardPrefabList = new List<CardPrefab>();
        public List<CardList> eatCardList = new List<CardList>();

        public bool isPayCard = false;

        /// <summary>
        /// Seat that receives the next animated card: 0, 1 or 2, wrapping back to 0.
        /// </summary>
        private int dealRound = 0;

        /// <summary>
        /// Number of dealEffect ticks that served this player, which is also the index of the next
        /// hidden card to reveal.
        /// </summary>
        private int cardItem = 0;

        public int waitTime;

        public int curMusizId = 0;

        public byte curGameAction;

        /// <summary>
        /// Used by no method in this class; eatIds is only ever cleared here.
        /// </summary>
        public ArrayList actions = new ArrayList();
        public ArrayList eatIds = new ArrayList();

        public string roomName;
        public int roomOdds;

        /// <summary>
        /// Every method reaches scene objects through this, so it must be assigned before any call.
        /// </summary>
        public RoomUi roomUi;

        /// <summary>
        /// Deck count shown on the card-count label, reset to 80 by Deal and lowered by one per
        /// dealEffect tick.
        /// </summary>
        private int cardNumble;




        /// <summary>
        /// 发牌
        /// </summary>
        public void Deal(ArrayList cardIds, byte lowId, bool isEffect)
        {
            // Resetting dealRound and cardItem makes a repeated animated deal start again at this
            // player's seat with the first card.
            cardNumble = 80;
            dealRound = 0;
            cardItem = 0;

            List<CardData> cards = new List<CardData>();
            foreach (byte cardId in cardIds)
            {
                CardData card = new CardData();
                card.id = cardId;
                cards.Add(card);
            }

            float initX = roomUi.handCardGrid.transform.localPosition.x;
            float initY = roomUi.handCardGrid.transform.localPosition.y;

            int index = 0;

            // Lays out up to 30 cards as 3 rows of 10. Row i sits at y = initY - 60 + 60*i and
            // gets depth 3 - i. For example, card 12 (i=1, j=2) lands at x = initX + 130, y =
            // initY, in column child 2.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    if (index < cards.Count)
                    {
                        Transform tm = roomUi.handCardGrid.transform.GetChild(j);
                        CardPosition cp = tm.GetComponent<CardPosition>();
                        CardData cd = cards[index];
                        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/cardPrefab"));
                        go.transform.parent = roomUi.cardGrid;
                        CardPrefab cardPrefab = go.GetComponent<CardPrefab>();

                        cardPrefab.InitCard(cd, 3 - i, new Vector3(initX + j * 65, initY - (60 - i * 60), 0), new Vector3(0.93f, 0.93f, 1));
                        // When animated, cards start hidden so dealEffect can reveal them in
                        // cardPrefabList order, which matches cardIds order.
                        go.SetActive(!isEffect);
                        cp.addCardPrefab(cardPrefab);
                        cardPrefabList.Add(cardPrefab);
                        index++;
                    }
                    else
                    {
                        // This leaves only the inner loop; each later row re-enters and breaks at
                        // once, so no card is placed twice.
                        break;
                    }
                }
            }

            if (isEffect )
            {
                // The interval keeps firing until dealEffect removes it after its last tick.
                GlobalManager.setInterval(dealEffect, 60, 0);
            }

        }

        public void Deal1(ArrayList cardIds)
        {
            List<CardData> cards = new List<CardData>();
            foreach (byte cardId in cardIds)
            {
                CardData card = new CardData();
                card.id = cardId;
                cards.Add(card);
            }

            // Returns groups ordered as triples and quads, then pairs, then singles. It also marks
            // triples and quads as NEXT, which handleCard below turns into locked cards.
            List<List<CardData>> allList = sortCard(cards);

            float initX = roomUi.handCardGrid.transform.localPosition.x;
            float initY = roomUi.handCardGrid.transform.localPosition.y;

            // Group i becomes the column on grid child i, so the group count must not exceed the
            // grid's children; sortCard tries to keep it to 10.
            for (int i = 0; i < allList.Count; i++)
            {
                List<CardData> dataList = allList[i];

                Transform tm = roomUi.handCardGrid.transform.GetChild(i);
                CardPosition cp = tm.GetComponent<CardPosition>();

                for (int j = 0; j < dataList.Count; j++)
                {
                    CardData cd = dataList[j];
                    GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/cardPrefab"));
                    go.name = "item" + j;
                    go.transform.parent = roomUi.cardGrid;
                    CardPrefab cardPrefab = go.GetComponent<CardPrefab>();
                    // Within a column, card j sits 60 units above card j-1, starting at initY -
                    // 60, and gets depth 3 - j.
                    cardPrefab.InitCard(cd, 3 - j, new Vector3(initX + i * 65, initY - (60 - j * 60), 0), new Vector3(0.93f, 0.93f, 1));
                    go.SetActive(true);
                    cp.addCardPrefab(cardPrefab);
                    cardPrefabList.Add(cardPrefab);
                }
            }
            handleCard();
        }

        public void showLowCard()
        {
           if (cardPrefabList.Count>0)
            {
                CardPrefab cardPrefab = cardPrefabList[cardPrefabList.Count - 1];
                cardPrefab.gameObject.SetActive(true);
            }
            // Gives the revealed card a moment on screen before the whole hand is rebuilt in
            // sorted columns.
            GlobalManager.setTimeout(CardPrefabSort, 1000);
        }

        public void handleCard()
        {
            foreach (CardPrefab cardPrefab in cardPrefabList)
            {
                // NEXT cards are tinted and lose their collider, so they cannot be picked; every
                // other card is restored.
                if (cardPrefab.card.gameAction == (int)CardActCode.NEXT)
                {
                    cardPrefab.spriteColor(true);
                    cardPrefab.colliderEnabled(false);
                }
                else
                {
                    cardPrefab.spriteColor(false);
                    cardPrefab.colliderEnabled(true);
                }
            }
        }

        public void HandAi(bool isAi)
        {
            // While isAi is true, every card is locked; turning it off restores the per-card rule
            // from handleCard rather than unlocking everything.
            if (isAi)
            {
                foreach (CardPrefab cardPrefab in cardPrefabList)
                {
                    cardPrefab.spriteColor(true);
                    cardPrefab.colliderEnabled(false);
                }
            }
            else
            {
                handleCard();
            }
        }

        public void dealGrid(int count)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/cardVerso"));
                go.transform.parent = roomUi.dealCardGrid;
                go.name = "item" + i;
                // Each back is raised by 0.5 and given depth i, so later cards draw on top and
                // form a visible stack.
                go.transform.localPosition = new Vector3(0, 0.5f * i);
                go.transform.localScale = new Vector3(0.4f, 0.4f, 1);
                UISprite uiSprite = go.GetComponent<UISprite>();
                uiSprite.depth = i;
            }
            roomUi.setlabelCardCount(count);
        }

        public void removeDealGrid(int count)
        {
            // The loop runs over indices taken from the starting child count. Unity's Destroy is
            // deferred to the end of the frame, so GetChild(i - 1) still addresses the intended
            // top cards. A count equal to or above the current size removes nothing.
            for (int i = roomUi.dealCardGrid.childCount; i > count; i--)
            {
                Transform lastChild = roomUi.dealCardGrid.GetChild(i - 1);
                Destroy(lastChild.gameObject);
            }
        }

        /// <summary>
        /// Each tick flies one face-down card to the seat given by dealRound: 0 is this player, 1
        /// the down frame and 2 the up frame, the side seats rotated 90 degrees. Only round 0
        /// reveals one of this player's cards. The interval stops when 20 cards are shown and the
        /// up seat has been served, i.e. after 60 ticks, leaving the counter at 80 - 60 = 20; then
        /// showLowCard reveals the card after them and sorts the hand.
        /// </summary>
        public void dealEffect()
        {
            Vector3 boradPos = Vector3.zero;
            Vector3 boradRotate = Vector3.zero;
            // Each tick moves one card, so after the 60 ticks of a deal the label reads 20.
            cardNumble--;
            roomUi.setlabelCardCount(cardNumble);

            if (dealRound == 0)
            {
                boradPos = new Vector3(roomUi.dealCardGrid.parent.localPosition.x, roomUi.myFrame.payCardPos.transform.localPosition.y, 0);
            }
            else if (dealRound == 1)
            {
                boradRotate = new Vector3(0, 0, 90);
                boradPos = new Vector3(roomUi.downFrame.transform.localPosition.x - 160, roomUi.dealCardGrid.parent.localPosition.y, 0);
            }
            else if (dealRound == 2)
            {
                boradRotate = new Vector3(0, 0, 90);
                boradPos = new Vector3(roomUi.upFrame.transform.localPosition.x + 160, roomUi.dealCardGrid.parent.localPosition.y, 0);
            }

            GameObject cardOne = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/cardVerso"));
            cardOne.transform.parent = roomUi.cardGrid;
            cardOne.transform.localPosition = roomUi.dealCardGrid.parent.localPosition;
            cardOne.transform.localScale = new Vector3(0.3f, 0.3f, 1);
            cardOne.transform.localEulerAngles = boradRotate;
            UISprite cardOneSprite = cardOne.GetComponent<UISprite>();
            cardOneSprite.depth = 22;

            // The flown card is handed to OnComplete so clearDealCard can destroy it on arrival.
            // The scale tween is shorter, so the card reaches full size mid-flight.
            HOTween.To(cardOne.transform, 0.5f, new TweenParms().Prop("localPosition", boradPos).OnComplete(clearDealCard, cardOne));
            HOTween.To(cardOne.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(0.8f, 0.8f, 1)));
            MyTools.PlaySound("Audio/sound/fapai", 1.0f, 1.0f);

           
            if (dealRound == 0)
            {
                if (cardItem < 20)
                {
                    CardPrefab cardPrefab = cardPrefabList[cardItem];
                    cardPrefab.gameObject.SetActive(true);
                }
                cardItem++;
            }

            // This is checked before dealRound advances, so the stop happens on the tick that
            // served seat 2.
            if (cardItem >= 20 && dealRound == 2)
            {
                GlobalManager.removeInterval(dealEffect);
                showLowCard();
            }
         
            dealRound += 1;
            if (dealRound > 2)
            {
                dealRound = 0;
            }
          
        }

        public void CardPrefabSort()
        {          
            // Only ids are kept; Deal1 builds fresh CardData objects, so grouping and lock marks
            // are computed again from scratch.
            ArrayList cardIds = new ArrayList();
            foreach (CardPrefab cp in cardPrefabList)
            {
                cardIds.Add(cp.card.id);
            }

            RemoveHandCardAll();
            Deal1(cardIds);
            // The timeout entry is removed by the callback itself.
            GlobalManager.removeTimeout(CardPrefabSort);
        }



        private void clearDealCard(TweenEvent e)
        {
            // The argument is the cardOne object passed through OnComplete in dealEffect.
            Destroy((e.parms as object[])[0] as GameObject);
        }

        public List<List<CardData>> sortCard(List<CardData> cards)
        {
            // This is a new list holding the same CardData objects, so removals here leave the
            // caller's list intact, but gameAction changes reach the caller's cards.
            List<CardData> copyCards = new List<CardData>(cards.ToArray());

            List<List<CardData>> sortCardArray_4 = new List<List<CardData>>();
            List<List<CardData>> sortCardArray_1 = new List<List<CardData>>();
            List<List<CardData>> sortCardArray_2 = new List<List<CardData>>();


            // Counts are matched from 4 down to 1, so each type is claimed by its exact count.
            // Groups of 2 to 4 are removed from copyCards; singles are only recorded, since the
            // pass for 1 is last.
            for (int numble = 4; numble > 0; numble--)
            {
                for (int type = 0; type < 20; type++)
                {
                    List<CardData> dataList = new List<CardData>();
                    foreach (CardData cardData in copyCards)
                    {
                        if (cardData.type == type)
                        {
                            dataList.Add(cardData);
                        }
                    }
                    if (dataList.Count == numble)
                    {
                        if (numble == 1)
                        {
                            sortCardArray_1.Add(dataList);
                        }
                        else if (numble == 2)
                        {
                            sortCardArray_2.Add(dataList);
                            foreach (CardData cardData in dataList)
                            {
                                copyCards.Remove(cardData);
                            }
                        }
                        else if (numble == 3 || numble == 4)
                        {
                            sortCardArray_4.Add(dataList);
                            foreach (CardData cardData in dataList)
                            {
                                // Triples and quads are marked NEXT, so handleCard later locks
                                // them in the hand.
                                cardData.gameAction = (int)CardActCode.NEXT;
                                copyCards.Remove(cardData);
                            }
                        }
                    }

                }
            }

            //理牌，把对中间连着的单也理进一对
            foreach (List<CardData> doubleCards in sortCardArray_2)
            {
                // A pair takes at most one single whose type differs by exactly 10; for example, a
                // pair of type 3 absorbs a single of type 13 and becomes a three-card column.
                CardData doubleCardData = doubleCards[0];

                // Iterating backwards and breaking right after Remove keeps the indices valid.
                for (int j = sortCardArray_1.Count - 1; j >= 0; j--)
                {

                    List<CardData> singleCards = sortCardArray_1[j];
                    CardData singleCardData = singleCards[0];

                    if (Mathf.Abs(doubleCardData.type - singleCardData.type) == 10) //中间差为10，就拼成一对
                    {
                        doubleCards.Add(singleCardData);
                        sortCardArray_1.Remove(singleCards);
                        break;
                    }
                }

            }

            //理牌，把单张与单张连类的凑成一对
            for (int j = sortCardArray_1.Count - 1; j > 0; j--)
            {

                List<CardData> singleCards = sortCardArray_1[j];
                CardData singleCardData = singleCards[0];
                for (int k = j - 1; k >= 0; k--)
                {

                    List<CardData> singleCards_1 = sortCardArray_1[k];
                    CardData singleCardData_1 = singleCards_1[0];

                    if (Mathf.Abs(singleCardData.type - singleCardData_1.type) == 10) //中间差为10，就拼成一对
                    {
                        singleCards_1.Add(singleCardData);
                        sortCardArray_1.Remove(singleCards);
                        break;
                    }
                }
            }

            // Singles that gained a partner are moved to the pairs, walking backwards so removal
            // does not skip entries.
            for (int j = sortCardArray_1.Count - 1; j >= 0; j--)
            {
                List<CardData> cardDatas = sortCardArray_1[j];
                if (cardDatas.Count > 1)
                {
                    sortCardArray_2.Add(cardDatas);
                    sortCardArray_1.Remove(cardDatas);
                }
            }

            int totalCount = sortCardArray_4.Count + sortCardArray_2.Count + sortCardArray_1.Count;
            // Forces the hand into 10 columns by merging, one step per surplus column. For
            // example, 12 columns with singles [a,b,c,d,e] take two steps: a+e becomes a pair,
            // then b+d, leaving [c] and 10 columns.
            if (totalCount > 10)
            {
                int over = totalCount - 10;
                do
                {
                    if (sortCardArray_1.Count >= 2)
                    {
                        List<CardData> cardPreData = sortCardArray_1[0];
                        List<CardData> cardLastData = sortCardArray_1[sortCardArray_1.Count - 1];
                        cardPreData.Add(cardLastData[0]);
                        sortCardArray_2.Add(cardPreData);
                        sortCardArray_1.Remove(cardPreData);
                        sortCardArray_1.Remove(cardLastData);
                    }
                    else if (sortCardArray_1.Count == 1)
                    {
                        // With one single left, it is appended to the first pair column. With no
                        // singles left, the step changes nothing but still counts down.
                        List<CardData> cardPreData = sortCardArray_1[0];
                        List<CardData> cardLastData = sortCardArray_2[0];
                        cardLastData.Add(cardPreData[0]);
                        sortCardArray_1.Remove(cardPreData);
                    }
                    over--;
                } while (over > 0);
            }

            // The first list is extended in place and returned, giving the column order triples
            // and quads, then pairs, then singles.
            sortCardArray_4.AddRange(sortCardArray_2);
            sortCardArray_4.AddRange(sortCardArray_1);
            return sortCardArray_4;
        }

        public CardPrefab RemoveHandCard(byte cardId)
        {

            // The loop returns right after Remove, so the list is never enumerated after being
            // modified. Only the first card with the id is taken, and null means no match.
            foreach (CardPrefab cardPrefab in cardPrefabList)
            {
                if (cardPrefab.card.id == cardId)
                {
                    // The card is detached from its column and made unclickable but not destroyed;
                    // the caller receives it to place or destroy.
                    cardPrefab.reMoverCardPosition();
                    cardPrefab.setIndexer(5);
                    cardPrefab.colliderEnabled(false);
                    cardPrefabList.Remove(cardPrefab);
                    return cardPrefab;
                }

            }
            return null;
        }

        public CardPrefab  getHandCard(byte cardId)
        {
            foreach(CardPrefab cardPrefab in cardPrefabList)
            {
                if (cardPrefab.card.id == cardId)
                {
                    return cardPrefab;
                }
            }
            return null;
        }

        public void RemoveHandCardAll()
        {
            foreach (CardPrefab cardPrefab in cardPrefabList)
            {
                cardPrefab.reMoverCardPosition();
                Destroy(cardPrefab.gameObject);
            }
            cardPrefabList.Clear();
        }

        public void addCardPrefabList(CardPrefab cardPrefab)
        {
            cardPrefabList.Add(cardPrefab);
        }

        public void showOperation(bool isShow, ArrayList array)
        {
            // Everything is hidden first, so a call with isShow false simply closes the operation
            // UI.
            eatIds.Clear();
            roomUi.operationPanel.SetActive(false);
            roomUi.eatCardGrid.gameObject.SetActive(false);
            roomUi.operationButton.gameObject.SetActive(false);

            if (isShow)
            {
                roomUi.operationPanel.SetActive(true);
                roomUi.eatCardGrid.gameObject.SetActive(false);
                roomUi.operationButton.gameObject.SetActive(true);

                // Greys out every button except the last two children, which keep their current
                // state; the action codes below then re-enable buttons 0, 1 and 2.
                for (int i = 0; i < roomUi.operationButton.childCount - 2; i++)
                {
                    setOperationButton(i, false);
                }

                // Each element is unboxed as byte, so the list must hold boxed bytes; any other
                // boxed type throws InvalidCastException.
                foreach (byte obj in array)
                {
                    if (obj == (int)CardActCode.COLL)
                    {
                        setOperationButton(0, true);
                    }
                    if (obj == (int)CardActCode.WIN)
                    {
                        setOperationButton(2, true);
                    }
                    if (obj == (int)CardActCode.EAT)
                    {
                        setOperationButton(1, true);
                    }

                }
            }

        }

        public void setCurActorNr(int actorNr, CardPrefab cardPrefab)
        {
            _curActorNr = actorNr;
            _curCardPrefab = cardPrefab;
        }

        public void eatIdsClear()
        {
            eatIds.Clear();
        }

        /// <summary>
        /// 打牌特效
        /// </summary>
        /// <param name="actorNr">Actor nr.</param>
        /// <param name="action">打牌动作</param>
        public void addPlayCardEffect(int actorNr, byte action)
        {
            GameObject eatCardGameObject = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/PayCardEffectPrefab"));
            // Parenting to the operation panel's parent keeps the effect visible when
            // showOperation deactivates the panel.
            eatCardGameObject.transform.parent = roomUi.operationPanel.transform.parent;
            eatCardGameObject.transform.localPosition = roomUi.payCardPos(actorNr);
            // Starts at zero scale; EatCardEffect.setInit receives the action code.
            eatCardGameObject.transform.localScale = new Vector3(0, 0, 0);

            EatCardEffect eatCardEffect = eatCardGameObject.GetComponent<EatCardEffect>();
            eatCardEffect.setInit(action);
        }


        public void addMyWinCardEffect()
        {
            GameObject eatCardGameObject = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/CardHuEffectPrefab"));
            eatCardGameObject.transform.parent = roomUi.operationPanel.transform.parent;
            eatCardGameObject.transform.localPosition = new Vector3(0, 0, 0);
            eatCardGameObject.transform.localScale = new Vector3(1, 1, 1);

            EatCardEffect eatCardEffect = eatCardGameObject.GetComponent<EatCardEffect>();
            eatCardEffect.startHu();
        }

  


        /// <summary>
        /// 播放音乐
        /// </summary>
        public void playMusiz()
        {
            // Advances only when no music is playing, cycling ids 1 to 5; from 5 the next is 6,
            // which wraps to 1, giving Audio/Music/Lobby_1.
            if (!MyTools.isMusizPlaying)
            {
                curMusizId += 1;
                if (curMusizId > 5)
                {
                    curMusizId = 1;

                }

                string curName = "Audio/Music/Lobby_" + curMusizId;
                // Starting the same track again is skipped.
                if (MyTools.curMusicName != curName)
                {
                    MyTools.PlayMusic(curName,false);
                }             
            }
        }

        private void setOperationButton(int id, bool isShow)
        {
            // A button is its child of operationButton at position id, with the icon as its first
            // child. The sprite tint and collider are switched together, so a grey button never
            // takes clicks.
            Transform tm = roomUi.operationButton.transform.GetChild(id);
            UISprite uiSprite = tm.GetChild(0).GetComponent<UISprite>();

            BoxCollider boxCollider = tm.GetComponent<BoxCollider>();

            if (isShow)
            {
                boxCollider.enabled = true;
                uiSprite.color = Color.white;
            }
            else
            {
                uiSprite.color = Color.gray;
                boxCollider.enabled = false;
            }
        }


    }
}
