/*
 * Shows the end-of-hand settlement screen and counts down back out of the room. EventSettleAccount
 * fills it from a PhotonData payload: a user id of 0 shows only drawOb, while any other id plays a
 * sound and fills the score labels, the fan and tun label grids, three player frames, the hand
 * cards and the card-group grid. showBalance activates the panel, schedules the broke-help prompt
 * and starts a one-second setTime interval that calls roomPanelOL.exit once playTime passes zero.
 * OnDisable stops that interval, hides the result objects and calls claer so the next settlement
 * starts from empty grids.
 */
using System.Collections;
using UnityEngine;
using ALMETRA.Operations;
using com.spring.paohuzi.socket;
using com.spring.paohuzi.domain;
using garnotix.units;
using Random = UnityEngine.Random;


namespace com.spring.paohuzi
{
    /** 
 * 胡牌结算界面 
 */
    public class BalancePanel : MonoBehaviour
    {
        public GameObject drawOb;
        public GameObject endOb;
        public GameObject endButtonBack;
        public GameObject endButtonLuck;
        public GameObject UpDan;
        public GameObject DownDan;

        public BalanceFrame winFrame;
        public BalanceFrame lostFrame1;
        public BalanceFrame lostFrame2;

        public UILabel LabelConsumption;

        public UILabel LabelOdds;
        public UILabel LabelTunCount;
        public UILabel LabelTunCounts;

        public UILabel LabelHuScore;
        public UILabel LabelHuScore2;

        public UILabel timeLabel;
        public UILabel timeLabel2;

        public UISprite UpDanSprite;
        public UISprite DownDanSprite;


        public Transform LabelGridFan;
        public Transform LabelGridTun;

        public Transform cardGrid;
        public Transform cardCount;
        /// <summary>
        /// Seconds left on the countdown. Only EventSettleAccount sets it (to 30), and setTime
        /// lowers it by one on each tick.
        /// </summary>
        private int playTime;
        public RoomPanelOL roomPanelOL;
        /// <summary>
        /// Keeps the help amount after showBrokeHelp resets roomPanelOL.helpMoney to -1, so the
        /// later brokeHelp1/brokeHelp2 messages can still show it.
        /// </summary>
        private int helpMoney;


        public void showBalance()
        {
            gameObject.SetActive(true);

            // A negative helpMoney means there is no pending help, so the prompt is scheduled only
            // for 0 or more, one second after the panel opens.
            if (roomPanelOL.helpMoney >= 0)
            {
                GlobalManager.setTimeout(showBrokeHelp, 1000);

            }

            // setTime then runs every 1000 ms until setTime itself or OnDisable removes the
            // interval.
            GlobalManager.setInterval(setTime, 1000);

        }

        /// <summary>
        /// A value of 0 offers only the shop. A positive value also offers the help message:
        /// brokeHelp2 (last chance) when helpCount is 0, otherwise brokeHelp1. The string arguments
        /// match the names of this class's methods.
        /// </summary>
        void showBrokeHelp()
        {
            if (roomPanelOL.helpMoney == 0)
            {
                Game.game.choosePrompt("您的金币不足\n\n很遗憾，今日资助机会已耗尽，是否充值？", "goShop", "", gameObject);

            }
            else if (roomPanelOL.helpMoney > 0)
            {
                if (roomPanelOL.helpCount == 0)
                {
                    Game.game.choosePrompt("您的金币不足\n\n是否充值？", "goShop", "brokeHelp2", gameObject);
                }
                else
                {
                    Game.game.choosePrompt("您的金币不足\n\n是否充值？", "goShop", "brokeHelp1", gameObject);
                }

            }
            // The amount is copied before the room value is set to -1. A later showBalance call
            // does not prompt again until the room stores a new amount.
            helpMoney = roomPanelOL.helpMoney;
            roomPanelOL.helpMoney = -1;

            // Drops the scheduled callback once it has run.
            GlobalManager.removeTimeout(showBrokeHelp);
        }

        void brokeHelp1()
        {
            // The amount comes from the copied helpMoney. The remaining count is read live from
            // roomPanelOL.helpCount.
            Game.game.commonPrompt("您的金币不足\n\n系统资助您" + helpMoney + "金币(今日剩余" + roomPanelOL.helpCount + "次机会)，祝您好运！", "", null);

        }
        void brokeHelp2()
        {
            Game.game.commonPrompt("您的金币不足\n\n系统资助您" + helpMoney + "金币(今日最后1次)，请稳扎稳打！", "", null);
        }
        void goShop()
        {
            roomPanelOL.roomUi.goShop();
        }

        /// <summary>
        /// The user id at FirstSitUpIndex picks the path. An id of 0 plays sound index 10 and shows
        /// only drawOb. Any other id fills the whole result view. Payload keys are read as the code
        /// shows; for example, the odds label comes from RoomKey.
        /// </summary>
        public void EventSettleAccount(PhotonData data)
        {
            // The countdown restarts at 30 on every settlement, and both time labels show it at
            // once.
            playTime = 30;
            timeLabel2.text = string.Empty + playTime;
            timeLabel.text = string.Empty + playTime;
            int userId = data.getInt(ParameterCode.FirstSitUpIndex);

            if (userId == 0)
            {
                drawOb.SetActive(true);
                // For a player with Sex 1 this gives "Audio/Action/A_1_10_0".
                string path = "Audio/Action/A_" + roomPanelOL.myPlayer.Sex + "_" + 10 + "_" + 0;
                MyTools.PlaySound(path, 1f, 1.0f);
                return;
            }
            else
            {
                string path = string.Empty;

                // Range with int bounds excludes the maximum, so v is 0 or 1 and picks one of two
                // voice variants.
                int v = Random.Range(0, 2);

                // Index 8 is used when the local player is the winner and 9 otherwise. The voice
                // always follows the local player's Sex.
                if (userId == roomPanelOL.myPlayer.UserId)
                {
                    path = "Audio/Action/A_" + roomPanelOL.myPlayer.Sex + "_" + 8 + "_" + v;

                }
                else
                {

                    path = "Audio/Action/A_" + roomPanelOL.myPlayer.Sex + "_" + 9 + "_" + v;

                }

                MyTools.PlaySound(path, 1f, 1.0f);
                endOb.SetActive(true);

                // isFurther is fixed at false, so the back button is shown and the luck button
                // hidden.
                bool isFurther = false;

                endButtonBack.SetActive(!isFurther);
                endButtonLuck.SetActive(isFurther);

                int multiple = data.getInt(ParameterCode.RoomKey);
                LabelOdds.text = multiple + string.Empty;

                int score = data.getInt(ParameterCode.IsSelfDraw);
                LabelConsumption.text = score + string.Empty;

                int tunCount = data.getInt(ParameterCode.NearGroup);
                LabelTunCounts.text = tunCount + string.Empty;

                int farScoreTiles = data.getInt(ParameterCode.NearGangGroup);

                LabelTunCount.text = farScoreTiles + string.Empty;

                bool IsTianHu = data.getBool(ParameterCode.IsAnyThig);
                int huScore = data.getInt(ParameterCode.KeyHoldingCards);
                LabelHuScore.text = huScore + string.Empty;

                // When the flag is set, the label becomes, for example, "12×4" followed by a red
                // tag. "[ff0000]...[-]" is NGUI colour markup.
                if (IsTianHu)
                {
                    LabelHuScore.text = huScore + "×4" + "[ff0000](天胡)[-]";
                }

                // Each fan entry is a Hashtable with the name under key 35 and a byte score under
                // key 23. Entries fill the LabelGridFan children in order, so the grid needs at
                // least as many children as there are entries.
                if (data.has(ParameterCode.Wonderful_fan) == true)
                {
                    ArrayList fanArr = data.getList(ParameterCode.Wonderful_fan);
                    int cout = 0;

                    foreach (Hashtable fanObj in fanArr)
                    {
                        Transform trans = LabelGridFan.GetChild(cout);
                        UILabel label = trans.GetComponent<UILabel>();
                        string fanName = (string)fanObj[(byte)35];
                        byte fanScore = (byte)fanObj[(byte)23];
                        if (fanName.Length == 2)
                        {
                            fanName = fanName + "　";
                        }
                        label.text = fanName + "+" + fanScore;
                        cout++;
                    }
                }
                if (data.has(ParameterCode.Wonderful_tun) == true)
                {
                    ArrayList fanArr = data.getList(ParameterCode.Wonderful_tun);
                    int cout = 0;

                    foreach (Hashtable fanObj in fanArr)
                    {
                        Transform trans = LabelGridTun.GetChild(cout);
                        UILabel label = trans.GetComponent<UILabel>();
                        string fanName = (string)fanObj[(byte)35];
                        byte fanScore = (byte)fanObj[(byte)23];
                        label.text = fanName + "：" + fanScore;
                        cout++;

                    }
                }

                // One table per player. The player whose id matches the winner fills winFrame. The
                // first other player fills lostFrame1, and every later one is written into
                // lostFrame2. winTime counts non-winners here, not wins.
                ArrayList dataArr = data.getList(ParameterCode.ActorProperties);
                int winTime = 0;

                foreach (Hashtable table in dataArr)
                {
                    int userId2 = (int)table[(byte)1];

                    string nickName = (string)table[(byte)10];
                    string gallery = (string)table[(byte)25];
                    int multiple3 = (int)table[(byte)29];
                    int curScore = (int)table[(byte)11];
                    long gold = (long)table[(byte)14];
                    int delScore = (int)table[(byte)23];
                    int addScore = (int)table[(byte)24];

                    // Only the local player's stage is compared with the stored one. For example,
                    // with curStageId 3 and stageId 4, UpDan is shown with sprite "Dan_4" and 4 is
                    // stored for the next settlement.
                    if (roomPanelOL.myPlayer.UserId == userId2)

                    {
                        int stageId = (int)table[(byte)26];
                        if (roomPanelOL.curStageId > stageId)
                        {
                            DownDanSprite.spriteName = "Dan_" + stageId;
                            DownDan.SetActive(true);
                        }
                        else if (roomPanelOL.curStageId < stageId)
                        {
                            UpDanSprite.spriteName = "Dan_" + stageId;
                            UpDan.SetActive(true);

                        }
                        roomPanelOL.curStageId = stageId;


                    }


                    if (userId2 == userId)
                    {
                        // The winner's delScore gets a "+" prefix, while the losers' delScore is
                        // shown as received.
                        winFrame.setInit(nickName, curScore + string.Empty, multiple3 + string.Empty,
                            "+" + addScore, gold + string.Empty, "+" + delScore, gallery);
                    }
                    else
                    {
                        if (winTime == 0)
                        {
                            lostFrame1.setInit(nickName, curScore + string.Empty, multiple3 + string.Empty,
                                "+" + addScore, gold + string.Empty, delScore + string.Empty, gallery);
                        }
                        else
                        {
                            lostFrame2.setInit(nickName, curScore + string.Empty, multiple3 + string.Empty,
                                "+" + addScore, gold + string.Empty, delScore + string.Empty, gallery);
                        }

                        winTime++;
                    }
                }
                // Hand cards are new prefab instances under cardCount, placed 40 units apart at
                // 0.4 scale, with winTime reused as the index. claer destroys them.
                ArrayList handCards = data.getList(ParameterCode.Cards);

                winTime = 0;
                foreach (byte cardByte in handCards)
                {
                    CardData cardData = new CardData();
                    cardData.id = cardByte;
                    GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/cardPrefab"));
                    obj.transform.parent = cardCount;
                    CardPrefab card = obj.GetComponent<CardPrefab>();
                    card.InitCard(cardData, 3, new Vector3(winTime * 40, 0, 0), new Vector3(0.4f, 0.4f, 1));
                    winTime++;
                }
                winTime = 0;
                // Each group table holds its type at key 64, cards at 89, score at 23 and name at
                // 4. Any two-card group becomes jiangGroup whatever its type; if there are
                // several, the last one wins. Type 0 goes to paoGroups and other types to
                // otherGroup.
                ArrayList groups = data.getList(ParameterCode.GroupTypeCards);

                ArrayList paoGroups = new ArrayList();
                ArrayList otherGroup = new ArrayList();
                Hashtable jiangGroup = new Hashtable();
                foreach (Hashtable groupTable in groups)
                {
                    int type = (int)groupTable[(byte)64];
                    ArrayList arr = (ArrayList)groupTable[(byte)89];
                    if (arr.Count == 2)
                    {
                        jiangGroup = groupTable;
                        continue;
                    }
                    if (type == 0)
                    {
                        paoGroups.Add(groupTable);
                    }
                    else
                    {
                        otherGroup.Add(groupTable);
                    }
                }

                // jiangGroup starts empty, so this is true only if a two-card group with a score
                // was seen. Adding it after the type-0 groups makes it display last.
                if (jiangGroup.ContainsKey((byte)23))
                {
                    paoGroups.Add(jiangGroup);
                }

                // Groups are written into the existing cardGrid children, otherGroup first and
                // then paoGroups, activating each child in turn. Groups beyond childCount are
                // skipped.
                foreach (Hashtable groupTable in otherGroup)
                {
                    ArrayList arr = (ArrayList)groupTable[(byte)89];
                    int groupScore = (int)groupTable[(byte)23];
                    string groupName = (string)groupTable[(byte)4];

                    if (winTime < cardGrid.childCount)
                    {
                        GameObject obj = cardGrid.GetChild(winTime).gameObject;
                        obj.SetActive(true);
                        CardGroupPrefab cardGroup = obj.GetComponent<CardGroupPrefab>();

                        cardGroup.setInit(groupName, groupScore + string.Empty, arr);
                        winTime++;
                    }
                }

                foreach (Hashtable groupTable in paoGroups)
                {
                    ArrayList arr = (ArrayList)groupTable[(byte)89];
                    int groupScore = (int)groupTable[(byte)23];
                    string groupName = (string)groupTable[(byte)4];

                    if (winTime < cardGrid.childCount)
                    {
                        GameObject obj = cardGrid.GetChild(winTime).gameObject;
                        obj.SetActive(true);

                        CardGroupPrefab cardGroup = obj.GetComponent<CardGroupPrefab>();

                        cardGroup.setInit(groupName, groupScore + string.Empty, arr);
                        winTime++;
                    }
                }

            }




        }

        /// <summary>
        /// Grid labels are emptied and grid children hidden rather than destroyed, because
        /// EventSettleAccount reuses them. Only the per-settlement hand-card instances are
        /// destroyed.
        /// </summary>
        public void claer()
        {
            for (int i = 0; i < LabelGridFan.childCount; i++)
            {
                Transform trans = LabelGridFan.GetChild(i);
                UILabel label = trans.GetComponent<UILabel>();
                label.text = string.Empty;
            }
            for (int i = 0; i < LabelGridTun.childCount; i++)
            {
                Transform trans = LabelGridTun.GetChild(i);
                UILabel label = trans.GetComponent<UILabel>();
                label.text = string.Empty;

            }
            for (int i = cardCount.childCount - 1; i >= 0; i--)
            {
                Transform trans = cardCount.GetChild(i);
                Destroy(trans.gameObject);
            }

            for (int i = cardGrid.childCount - 1; i >= 0; i--)
            {

                cardGrid.GetChild(i).gameObject.SetActive(false);


            }
        }


        /// <summary>
        /// Stops the countdown and resets every result object, so a reopened panel shows nothing
        /// from the previous hand.
        /// </summary>
        void OnDisable()
        {

            GlobalManager.removeInterval(setTime);
            drawOb.SetActive(false);
            endOb.SetActive(false);
            DownDan.SetActive(false);
            UpDan.SetActive(false);
            claer();
        }


        /// <summary>
        /// Each tick shows the value and then decrements it. From 30, the labels show 30 down to 0,
        /// and on the following tick playTime is -1. That tick clamps it to 0, exits the room if
        /// this component is enabled, and removes the interval.
        /// </summary>
        void setTime()
        {
            if (playTime < 0)
            {
                playTime = 0;
                if (base.enabled)
                {
                    roomPanelOL.exit();
                }
                GlobalManager.removeInterval(setTime);
            }
            timeLabel2.text = string.Empty + playTime;
            timeLabel.text = string.Empty + playTime;
            playTime--;
        }
    }
}
