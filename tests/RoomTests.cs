/*
 * Drives the room screen end to end through a Harness, which scripts the server's replies and
 * events, performs clicks and drags by scene path, and polls UI state with Until, with h.Out as
 * the failure message. Most tests start from Enter, which logs in, registers a Join reply and
 * clicks a lobby table, so each test gets its own room inside a disposable harness. Replies to a
 * request ("on X / reply") are served before the click that sends it, while Send pushes server
 * events and blocks before the next check. The last theories skip the harness and call
 * RoomPanel.sortCard and CardData.type directly.
 */
using System.Collections.Generic;
using System.Linq;
using com.spring.paohuzi;
using com.spring.paohuzi.domain;
using UnityEngine;
using Xunit;

public class RoomTests
{
    /// <summary>
    /// Ends in "/" so the helpers can append child paths; Panel trims it to address the room node
    /// itself.
    /// </summary>
    const string Room = "UI Root/RoomPanel/room/";
    /// <summary>
    /// Actor 7 has no NickName and is the local player. ActorLocationList maps actor to seat: with
    /// 7 at seat 2, Bob at seat 3 sits down and Cat at seat 1 sits up.
    /// </summary>
    const string Seats = "event Join Actors=int[7, 8, 9] ActorLocationList=Dictionary<int,int>{7: 2, 8: 3, 9: 1} ActorProperties={8: {NickName: \"Bob\"}, 9: {NickName: \"Cat\"}}";
    /// <summary>
    /// Banker 8 is Bob, so his frame shows the banker mark. The 20 dealt cards plus the extra
    /// ItemId2 card make 21 cards in the hand.
    /// </summary>
    const string Deal = "event DealCard BankerNr=8 ItemId2=21b Cards=[11b, 12b, 13b, 14b, 15b, 16b, 17b, 18b, 19b, 20b, 51b, 52b, 53b, 54b, 55b, 56b, 57b, 58b, 59b, 60b]";

    // Logs in, clicks a table with enough gold and answers Join with the reply and the given events.
    static Harness Enter(string events = Seats, string login = "")
    {
        var h = new Harness();
        // The login text, such as "Ranking=1" or "Vip=0", is passed through so a test can set the
        // local player's profile.
        h.Login(login);
        // The reply must be registered before the click below, which sends the Join; the events
        // come after it in the same script.
        h.Serve("on Join\nreply 0 MapName=\"新手场\" BombStep=2\n" + events + "\n");
        h.Do("click UI Root/GameLobbyPanel/tableGrid/item0");
        Assert.True(h.Until(() => Text(h, "labelRoomName") == "新手场"), h.Out);
        return h;
    }

    /// <summary>
    /// A bare Serve is used to pre-register replies; Send also blocks on Serve's result, so the
    /// events have arrived before the next assertion polls.
    /// </summary>
    static void Send(Harness h, string script) => h.Serve(script).Wait();

    static RoomPanelOL Panel(Harness h) => h.Get<RoomPanelOL>(Room.TrimEnd('/'));

    static string Text(Harness h, string path) => h.Get<UILabel>(Room + path).text;

    static bool Shown(Harness h, string path) => h.Find(Room + path).activeInHierarchy;

    // After the deal effect the extra card shows and the hand is re-sorted: types 1 and 11 (12, 52) form the last column.
    static void Sorted(Harness h) => Assert.True(h.Until(() => Ids(Column(h, 9)).SequenceEqual(new byte[] { 12, 52 })), h.Out);

    /// <summary>
    /// Sorted ascending so a column compares equal whatever order its cards are stored in.
    /// </summary>
    static byte[] Ids(List<CardPrefab> cards) => cards.Select(c => c.card.id).OrderBy(i => i).ToArray();

    /// <summary>
    /// Column i is the CardPosition[i] child of handCardGrid; its cardPreList holds that column's
    /// cards in their list order.
    /// </summary>
    static List<CardPrefab> Column(Harness h, int i) => h.Get<CardPosition>(Room + "handCardGrid/CardPosition[" + i + "]").cardPreList;

    // seating
    [Fact]
    public void JoinSeatsOthersShowsTipsAndLeaves()
    {
        // Only Bob joins; at seat 3 he lands in downFrame, next to the local seat 2.
        using var h = Enter("event Join Actors=int[7, 8] ActorLocationList=Dictionary<int,int>{7: 2, 8: 3} ActorProperties={8: {NickName: \"Bob\"}}");
        Assert.True(h.Until(() => Text(h, "downFrame/nameLabel") == "Bob" && Shown(h, "downFrame/info")), h.Out);
        // "2" is the BombStep from Enter's Join reply.
        Assert.Equal("2", Text(h, "labelRoomOdd"));
        Assert.True(Shown(h, "waitLabel"));
        Assert.StartsWith("小提示：", Text(h, "tipsLabel"));
        // A Leave removes the actor from playerDict and hides his frame's info.
        Send(h, "event Leave ActorNr=8");
        Assert.True(h.Until(() => !Panel(h).playerDict.ContainsKey(8)), h.Out);
        Assert.False(Shown(h, "downFrame/info"));
        // The Leave reply is served before exitRoom is clicked, and the lobby comes back with the
        // room hidden.
        h.Serve("on Leave\nreply 0");
        h.Do("click UI Root/RoomPanel/room exitRoom");
        Assert.True(h.Until(() => h.Find("UI Root/GameLobbyPanel").activeSelf && !h.Find("UI Root/RoomPanel").activeSelf), h.Out);
    }

    // deal and hand
    [Fact]
    public void DealFillsTheHandAndDragMovesACard()
    {
        using var h = Enter();
        Send(h, Deal);
        // After this deal the count label reads 20; later events set it from LastCardCount.
        Assert.True(h.Until(() => Text(h, "labelCardCount") == "20"), h.Out);
        Assert.True(Shown(h, "downFrame/bankerOb"));
        Sorted(h);
        Assert.All(Enumerable.Range(0, 10).SelectMany(i => Column(h, i)), c => Assert.True(c.gameObject.activeSelf));
        Assert.Equal(new byte[] { 11, 21, 51 }, Ids(Column(h, 0)));
        Assert.Equal(new byte[] { 20, 60 }, Ids(Column(h, 1)));
        // 3 + 9 × 2 = 21, the 20 dealt cards plus the extra card 21, which joins 11 and 51 in
        // column 0.
        Assert.Equal(new[] { 3, 2, 2, 2, 2, 2, 2, 2, 2, 2 }, Enumerable.Range(0, 10).Select(i => Column(h, i).Count));
        CardPrefab card = Column(h, 1)[0];
        // item0[1] is the first card of column 1 (id 20 or 60); dropping it on column 2 raises
        // that column from 2 cards to 3 and leaves column 1 with one.
        h.Do("drag " + Room + "cardGrid/item0[1] " + Room + "handCardGrid/CardPosition[2]");
        h.Frames(10);
        Assert.Contains(card, Column(h, 2));
        Assert.Equal(3, Column(h, 2).Count);
        Assert.Single(Column(h, 1));
        // The moved card takes its x from the new column, checked to three decimals.
        Assert.Equal(-162.5f, card.transform.localPosition.x, 3);
    }

    // play
    [Fact]
    public void WaitTimeAllowsPlayAndOpenCardsFlyToTheirSeat()
    {
        using var h = Enter();
        Send(h, Deal);
        Sorted(h);
        // BankerNr 7 is the local player, so the slide and the local clock appear with AwaitTime
        // as the label.
        Send(h, "event SendWaitTime AwaitTime=15 BankerNr=7");
        Assert.True(h.Until(() => Shown(h, "slideOb") && Shown(h, "myFrame/clockOb")), h.Out);
        Assert.Equal("15", Text(h, "myFrame/timeLabel"));
        // Dropping a column-4 card on PlayColider sends PutCard with its id, 17, and hides the
        // slide until the next wait time.
        h.Do("drag " + Room + "cardGrid/item0[4] " + Room + "PlayColider");
        Assert.True(h.Printed("op PutCard ItemId=17b:byte"), h.Out);
        Assert.False(Shown(h, "slideOb"));
        // Bob's open card makes him current; it moves to (312, 110, 0), the local played card goes
        // to myFrame's pile, and the count label takes LastCardCount.
        Send(h, "event ShowOpCard PlayersCardType=1 ItemId=25b PlayersCardActorNr=8 LastCardCount=19");
        Assert.True(h.Until(() => Panel(h).curActorNr == 8), h.Out);
        Transform open = h.Find(Room + "cardGrid/cardLongPrefab(Clone)").transform;
        Assert.True(h.Until(() => open.localPosition == new Vector3(312, 110, 0)), open.localPosition.ToString());
        Assert.Equal(1, h.Find(Room + "myFrame/cardPile").transform.childCount);
        Assert.Equal("19", Text(h, "labelCardCount"));
        // Playing while Bob's open card shows sends that card to his pile.
        Send(h, "event SendWaitTime AwaitTime=15 BankerNr=7");
        Assert.True(h.Until(() => Shown(h, "slideOb")), h.Out);
        h.Do("drag " + Room + "cardGrid/item0[4] " + Room + "PlayColider");
        Assert.True(h.Until(() => Panel(h).curActorNr == 7), h.Out);
        h.Frames(20);
        Assert.Equal(25, h.Find(Room + "downFrame/cardPile").GetComponentInChildren<CardPrefab>().card.id);
        // ShowLastCard sets curState 4 and takes the new count from LastCardCount.
        Send(h, "event ShowLastCard AwaitActionTime=0 ItemId=33b LastPutPlayer=9 LastCardCount=18");
        Assert.True(h.Until(() => Panel(h).curState == 4 && Text(h, "labelCardCount") == "18"), h.Out);
    }

    // actions
    [Fact]
    public void ActionButtonsNestedEatAndConfirmedMelds()
    {
        using var h = Enter();
        // Card 25 offers actions 2 and 1. Action 1 has two options: the first (ItemList 3) holds
        // two nested choices with LastPutPlayer 4 and 5, the second (ItemList 6) has none.
        Send(h, "event ShowGameAction ItemId=25b Data=[{GameAction: 2b}, {GameAction: 1b, CardLists: [{CardList: [24b, 25b, 26b], ItemList: 3b, "
            + "CardLists2: [{CardList: [55b, 55b, 25b], LastPutPlayer: 4b}, {CardList: [23b, 24b, 25b], LastPutPlayer: 5b}]}, {CardList: [23b, 24b, 25b], ItemList: 6b}]}]");
        Assert.True(h.Until(() => Shown(h, "operationButton")), h.Out);
        // Offered actions are white. Win was not offered, so it is gray and its collider is off.
        Assert.Equal(Color.white, h.Get<UISprite>(Room + "operationButton/touch/sprite").color);
        Assert.Equal(Color.white, h.Get<UISprite>(Room + "operationButton/eat/sprite").color);
        Assert.Equal(Color.gray, h.Get<UISprite>(Room + "operationButton/win/sprite").color);
        Assert.False(h.Get<BoxCollider>(Room + "operationButton/win").enabled);
        // touch sends ConfirmActoin 2, the win click is refused and sends nothing (no action 7),
        // and giveUp sends CancelAction with the offered card 25.
        h.Do("click " + Room + "operationButton/touch", "click " + Room + "operationButton/win", "click " + Room + "operationButton/giveUp");
        Assert.True(h.Printed("op CancelAction ItemId=25b:byte"), h.Out);
        Assert.Contains("op ConfirmActoin GameAction=2b:byte\n", h.Out);
        Assert.Contains("win: its collider is off", h.Out);
        Assert.DoesNotContain("op ConfirmActoin GameAction=7b", h.Out);
        h.Do("click " + Room + "operationButton/eat");
        // eatCardList0 has one entry per option of action 1, so 2 children.
        Assert.Equal(2, h.Find(Room + "eatCardGrid/eatCardList0/grid").transform.childCount);
        // The third card of the first option is shown at alpha 0.3.
        Assert.Equal(0.3f, h.Get<CardPrefab>(Room + "eatCardGrid/eatCardList0/grid/New Game Object[0]/cardPrefab(Clone)[2]").frontGround.color.a, 3);
        // An option with nested choices opens eatCardList1. Picking its second choice sends
        // Cards=[3, 5]: ItemList 3 from the outer option and LastPutPlayer 5 from the inner one.
        h.Do("click " + Room + "eatCardGrid/eatCardList0/grid/New Game Object[0]");
        Assert.True(Shown(h, "eatCardGrid/eatCardList1"));
        h.Do("click " + Room + "eatCardGrid/eatCardList1/grid/New Game Object[1]");
        Assert.True(h.Printed("op ConfirmActoin GameAction=1b:byte Cards=[3b, 5b]:ArrayList"), h.Out);
        Assert.False(Shown(h, "operationPanel"));
        // Bob's confirmed meld puts its three cards into his playcardTransform, and his score
        // label carries PlayersScore 6.
        Send(h, "event ConfirmAction GameAction=2b ActorNr=8 Data=[{CardList: [25b, 25b, 25b]}] PlayersScore=6 Sum=9 PlayersCardType=1");
        Assert.True(h.Until(() => h.Find(Room + "downFrame/playcardTransform").transform.childCount == 3), h.Out);
        Assert.Contains("[-]6[", Text(h, "downFrame/LabelScore"));
        // Action 7 from the local actor ends the round: curState becomes 5, myFrame's label
        // carries Sum 30 and playerDict is emptied.
        Send(h, "event ConfirmAction GameAction=7b ActorNr=7 Data=[{CardList: [11b, 12b, 13b]}] PlayersScore=0 Sum=30 PlayersCardType=1");
        Assert.True(h.Until(() => Panel(h).curState == 5), h.Out);
        Assert.Contains("[-]30[", Text(h, "myFrame/LabelScore"));
        Assert.Empty(Panel(h).playerDict);
    }

    // AI and notices
    [Fact]
    public void AiLocksTheHandAndNoticesShow()
    {
        using var h = Enter();
        // One script delivers five events in order, separated by newlines.
        Send(h, "event DealCard BankerNr=7 Cards=[11b, 12b]\nevent UseAIStatus IsUseAI=true\nevent Message Age=\"系统维护\"\n"
            + "event Listen BoolParam=true Lottery=\"二十\"\nevent BrokeHelp Gold=2000 Count2=2");
        Assert.True(h.Until(() => Panel(h).helpMoney == 2000), h.Out);
        Assert.True(Shown(h, "buttonAndroid"));
        CardPrefab card = h.Get<CardPrefab>(Room + "cardGrid/cardPrefab(Clone)");
        // With AI on, hand cards are tinted (red channel 0.8) and their colliders are off, so the
        // drag below is refused.
        Assert.Equal(0.8f, card.frontGround.color.r, 3);
        Assert.False(card.GetComponent<BoxCollider>().enabled);
        Assert.True(h.Until(() => card.gameObject.activeInHierarchy), h.Out);
        h.Do("drag " + Room + "cardGrid/cardPrefab(Clone) " + Room + "PlayColider");
        Assert.Contains("cardPrefab(Clone): its collider is off", h.Out);
        // Clicking cancelUseAI sends CancelUseAI to the server.
        h.Do("click UI Root/RoomPanel/room cancelUseAI");
        Assert.True(h.Printed("op CancelUseAI"), h.Out);
        Assert.Equal("系统维护", Text(h, "messageOb/messageLabel"));
        Assert.True(Shown(h, "messageOb/messageLabel"));
        h.Frames(10);
        Assert.True(h.Find(Room + "messageOb/messageLabel").transform.localPosition.x < 250);
        // Listen with BoolParam true shows the Lottery text wrapped in a red color tag.
        Assert.Equal("听牌：[ff0000]二十[-]", Text(h, "tingLabel"));
        // helpCount comes from BrokeHelp's Count2, as helpMoney comes from Gold.
        Assert.Equal(2, Panel(h).helpCount);
    }

    // reconnect
    [Fact]
    public void ReconnectRebuildsTheTable()
    {
        // The Join reply brings no events, so the Reconnect below must rebuild every seat.
        using var h = Enter("");
        Send(h, "event Reconnect Data={MapName: \"老友场\", BombStep2: 3, LastCardCount2: 30, LastPutPlayer: 8, ItemId: 25b, ActorNr2: 8, PlayersCardType: 1, Sum: 7, AwaitTime: 12} "
            + "PlayerData=Dictionary<int,Hashtable>{7: {PlayerSeat: 1, Sum: 0, FlipCards: [], CardLists: []}, "
            + "8: {PlayerSeat: 2, NickName: \"Bob\", Sum: 6, FlipCards: [12b, 13b], CardLists: [{LastPutPlayer: 2b, ItemList: 0b, CardList: [15b, 15b, 15b]}]}, "
            + "9: {PlayerSeat: 3, NickName: \"Cat\", Sum: 0, FlipCards: [], CardLists: []}} "
            + "Cards=[11b, 11b, 11b, 52b, 53b] GameActionData=[{GameAction: 2b}]");
        // Reconnect ends in curState 4. The room name and odds come from MapName and BombStep2,
        // and the 30 deal-grid cards from LastCardCount2.
        Assert.True(h.Until(() => Panel(h).curState == 4), h.Out);
        Assert.Equal("老友场", Text(h, "labelRoomName"));
        Assert.Equal("3", Text(h, "labelRoomOdd"));
        Assert.Equal(30, h.Find(Room + "deal/dealCardGrid").transform.childCount);
        // Seats 1, 2, 3 put the local actor 7 at 1, so Bob at 2 sits down and Cat at 3 sits up.
        Assert.Equal("Bob", Text(h, "downFrame/nameLabel"));
        Assert.Equal("Cat", Text(h, "upFrame/nameLabel"));
        Assert.True(Shown(h, "downFrame/bankerOb"));
        // Bob's two FlipCards fill his pile and his three-card CardList fills playcardTransform.
        Assert.Equal(2, h.Find(Room + "downFrame/cardPile").transform.childCount);
        Assert.Equal(3, h.Find(Room + "downFrame/playcardTransform").transform.childCount);
        Assert.Contains("[-]6[", Text(h, "downFrame/LabelScore"));
        // Hand 11, 11, 11, 52, 53 sorts into the triple (marked gameAction 8), then 52 and 53
        // alone.
        Assert.Equal(new[] { 3, 1, 1 }, Enumerable.Range(0, 3).Select(i => Column(h, i).Count));
        Assert.True(Column(h, 0).All(c => c.card.gameAction == 8));
        // GameActionData offers action 2, so touch is lit again.
        Assert.True(Shown(h, "operationButton"));
        Assert.Equal(Color.white, h.Get<UISprite>(Room + "operationButton/touch/sprite").color);
        // LastPutPlayer and ActorNr2 are both 8, and his open card 25 sits at the same spot as
        // after ShowOpCard.
        Assert.Equal(8, Panel(h).curActorNr);
        Assert.Equal(new Vector3(312, 110, 0), Panel(h).curCardPrefab.transform.localPosition);
        Assert.True(Shown(h, "myFrame/clockOb") && Shown(h, "slideOb"));
        Assert.Equal("12", Text(h, "myFrame/timeLabel"));
    }

    /// <summary>
    /// Keys are numeric codes. FirstSitUpIndex names the winner's actor, as the winner-frame test
    /// shows with 8. The string ends with "ActorProperties=[", so callers append Row entries and
    /// the closing bracket.
    /// </summary>
    const string Settle = "event SettleAccount FirstSitUpIndex=7 RoomKey=2 IsSelfDraw=100 NearGroup=3 NearGangGroup=4 IsAnyThig=false KeyHoldingCards=15 "
        + "Wonderful_fan=[{35b: \"自摸\", 23b: 2b}] Wonderful_tun=[{35b: \"红胡\", 23b: 3b}] Cards=[11b, 12b] "
        + "GroupTypeCards=[{64b: 1, 89b: [13b, 14b, 15b], 23b: 3, 4b: \"吃\"}, {64b: 1, 89b: [17b, 17b], 23b: 0, 4b: \"将\"}, {64b: 0, 89b: [16b, 16b, 16b], 23b: 6, 4b: \"碰\"}] ActorProperties=[";
    /// <summary>
    /// One player's settlement row; del, under key 23b, is the score change shown with its sign in
    /// that player's frame.
    /// </summary>
    static string Row(int id, string name, int del) => "{1b: " + id + ", 10b: \"" + name + "\", 25b: \"1\", 29b: 1, 11b: 3, 14b: 5200L, 23b: " + del + ", 24b: 10, 26b: 2}";

    // settlement
    [Fact]
    public void SettlementShowsTheWinViewOffersHelpAndCountsBackToLobby()
    {
        // "Ranking=1" sets the login profile before the settlement's rank display.
        using var h = Enter(Seats, "Ranking=1");
        Send(h, "event BrokeHelp Gold=2000 Count2=2\n" + Settle + Row(7, "Alice", 200) + ", " + Row(8, "Bob", -100) + ", " + Row(9, "Cat", -100) + "]");
        Assert.True(h.Until(() => Shown(h, "balancePanel/endOb")), h.Out);
        Assert.False(Shown(h, "balancePanel/drawOb"));
        Assert.Equal("Alice", Text(h, "balancePanel/winFrame/LabelName"));
        Assert.Equal("2", Text(h, "balancePanel/LabelOdds"));
        Assert.Equal("3", Text(h, "balancePanel/LabelTunCounts"));
        // The fan row becomes name, a full-width space and "+2"; the tun row becomes name, "：" and
        // 3.
        Assert.Equal("自摸　+2", Text(h, "balancePanel/LabelGridFan/label0"));
        Assert.Equal("红胡：3", Text(h, "balancePanel/LabelGridTun/label0"));
        Assert.Equal(2, h.Find(Room + "balancePanel/cardCount").transform.childCount);
        // The groups are listed 吃, 将, 碰 but shown 吃, 碰, 将.
        Assert.Equal(new[] { "吃", "碰", "将" }, Enumerable.Range(0, 3).Select(i => Text(h, "balancePanel/cardGrid/group" + i + "/LabelAction")));
        Assert.True(Shown(h, "balancePanel/UpDan"));
        Assert.Equal("Dan_2", h.Get<UISprite>(Room + "balancePanel/UpDanSprite").spriteName);
        // BrokeHelp with help left first asks to recharge; cancelling shows the 2000-gold grant
        // and the 2 remaining chances.
        Assert.True(h.Printed("[info] prompt 您的金币不足\n\n是否充值？"), h.Out);
        h.Do("click UI Root/promptPanel cancel");
        Assert.True(h.Printed("系统资助您2000金币(今日剩余2次机会)"), h.Out);
        // After about 900 frames the panel counts back to the lobby on its own.
        h.Frames(900);
        Assert.True(h.Until(() => h.Find("UI Root/GameLobbyPanel").activeSelf && !h.Find("UI Root/RoomPanel").activeSelf), h.Out);
    }

    // Settlement branches: the draw view, again rejoins, no help left offers the shop
    [Fact]
    public void Settlement_DrawViewAgainAndShopOffer()
    {
        using var h = Enter();
        // FirstSitUpIndex 0 gives the draw view, and Gold 0 with Count2 0 gives the help-exhausted
        // notice.
        const string broke = "event BrokeHelp Gold=0 Count2=0\nevent SettleAccount FirstSitUpIndex=0";
        Send(h, broke);
        Assert.True(h.Until(() => Shown(h, "balancePanel/drawOb")), h.Out);
        Assert.False(Shown(h, "balancePanel/endOb"));
        Assert.True(h.Printed("今日资助机会已耗尽"), h.Out);
        h.Do("click UI Root/promptPanel cancel", "click UI Root/RoomPanel/room again");
        // Split yields 3 parts when "op Join" appears twice, once from Enter and once from
        // "again".
        Assert.True(h.Until(() => h.Out.Split("\nop Join\n").Length == 3), h.Out);
        Assert.True(Shown(h, "waitLabel"));
        Assert.False(Shown(h, "balancePanel"));
        Send(h, broke);
        // Three parts means the exhausted notice has now shown twice; its ok opens the shop and
        // hides the room.
        Assert.True(h.Until(() => h.Out.Split("今日资助机会已耗尽").Length == 3), h.Out);
        h.Do("click UI Root/promptPanel ok");
        Assert.True(h.Find("UI Root/ShopPanel").activeSelf);
        Assert.False(h.Find("UI Root/RoomPanel").activeSelf);
    }

    // Rule: BalancePanel's frames (winner "+" on its score, losers in order)
    [Fact]
    public void BalancePanel_WinnerAndLoserFrames()
    {
        using var h = Enter();
        // Winner 8 is Bob. The rows are given as Cat, Bob, Alice, so the loser frames follow row
        // order with the winner skipped.
        Send(h, Settle.Replace("FirstSitUpIndex=7", "FirstSitUpIndex=8") + Row(9, "Cat", -30) + ", " + Row(8, "Bob", 50) + ", " + Row(7, "Alice", -20) + "]");
        Assert.True(h.Until(() => Shown(h, "balancePanel/endOb")), h.Out);
        string[] frame(string f) => new[] { Text(h, "balancePanel/" + f + "/LabelName"), Text(h, "balancePanel/" + f + "/LabelAddMoney") };
        Assert.Equal(new[] { "Bob", "+50" }, frame("winFrame"));
        Assert.Equal(new[] { "Cat", "-30" }, frame("lostFrame1"));
        Assert.Equal(new[] { "Alice", "-20" }, frame("lostFrame2"));
    }

    // chat
    [Fact]
    public void ChatSendsPhrasesShowsBubblesAndGuardsVipFaces()
    {
        // Vip 0 lets the test check the VIP-only face guard below.
        using var h = Enter(Seats, "Vip=0");
        // The first phrase goes out as RaiseEvent with the text under Age.
        h.Do("click " + Room + "talkButton", "click " + Room + "talkPicker/item0");
        Assert.True(h.Printed("op RaiseEvent Data={Age: \"快点吧，我等得花儿都谢了\"}:Hashtable"), h.Out);
        Send(h, "event Chat ActorNr=8 Data={Age: \"你好\"}");
        Assert.True(h.Until(() => Shown(h, "downFrame/talkTextPrefab")), h.Out);
        Assert.Equal("你好", Text(h, "downFrame/talkTextPrefab/label"));
        // The chat record prefixes the speaker's name in a red color tag.
        Assert.Equal("[ff0000]Bob:[-]你好", Text(h, "talkRecordLabel"));
        // With Vip 0, face item4 shows messageDict[29] as a prompt and sends no RaiseEvent with a
        // Type.
        h.Do("click " + Room + "lookButton", "click " + Room + "lookPicker/item4");
        Assert.True(h.Printed("[info] prompt " + com.spring.paohuzi.socket.Game.game.messageDict[29]), h.Out);
        Assert.DoesNotContain("op RaiseEvent Data={Type", h.Out);
    }

    // in-room task drawer and chest
    [Fact]
    public void TaskDrawerAndChestCountdown()
    {
        using var h = Enter();
        // Quest text 2b and reward 3b fill the drawer, and SpriteGold shows.
        Send(h, "event QuestChanged Properties={5: {0b: 5, 1b: 1, 2b: \"打满10局\", 3b: 200}}");
        Assert.True(h.Until(() => Text(h, "RoomTask/taskLabel") == "打满10局"), h.Out);
        Assert.Equal("200", Text(h, "RoomTask/taskRewardLabel"));
        Assert.True(Shown(h, "RoomTask/SpriteGold"));
        // The deal is served together with the FindReward reply; the chest timer then counts down
        // a second at a time.
        h.Serve("event DealCard BankerNr=7 Cards=[11b]\non FindReward\nreply 0 Time=65");
        Assert.True(h.Until(() => Text(h, "RoomTask/timeLabel") == "剩余时间: 01:05"), h.Out);
        Assert.True(h.Until(() => Text(h, "RoomTask/timeLabel") == "剩余时间: 01:04"), h.Out);
        // Time 0 turns the label into the claim prompt when the drawer is opened again.
        h.Serve("on FindReward\nreply 0 Time=0");
        h.Do("click UI Root/RoomPanel/room/RoomTask TaskFrameIn");
        Assert.True(h.Until(() => Text(h, "RoomTask/timeLabel") == "点击领取奖励"), h.Out);
        // The GetReward reply's Money 500 sets the label; the request carries Type 1.
        h.Serve("on GetReward\nreply 0 Type=1b Time=300 Money=500L");
        h.Do("click UI Root/RoomPanel/room/RoomTask sendGetReward");
        Assert.True(h.Printed("op GetReward Type=1b:byte"), h.Out);
        Assert.True(h.Until(() => Text(h, "RoomTask/timeLabel") == "获得500金币"), h.Out);
        // With 8b and 9b true, the quest shows the diamond effect, whose text combines 3b (200
        // gold) and 4b (5 diamonds).
        Send(h, "event QuestChanged Properties={5: {0b: 5, 1b: 1, 3b: 200, 4b: 5, 8b: true, 9b: true}}");
        Assert.True(h.Until(() => h.Find(Room + "Task_EffectDiamond(Clone)") != null), h.Out);
        Assert.Equal("获得200金币5紫钻", h.Get<DiamondEffect>(Room + "Task_EffectDiamond(Clone)").diamondLabel.text);
        h.Serve("on Leave\nreply 0");
        h.Do("click UI Root/RoomPanel/room exitRoom");
        Assert.True(h.Until(() => h.Find("UI Root/GameLobbyPanel").activeSelf), h.Out);
        // After leaving and 100 frames the label still shows the reward text.
        h.Frames(100);
        Assert.Equal("获得500金币", Text(h, "RoomTask/timeLabel"));
    }

    // Rule: RoomTask's time text (the reply's Time plus the first second)
    [Fact]
    public void RoomTask_TimeText()
    {
        using var h = Enter();
        // Time plus one second, split into minutes and seconds: 4 gives 5 s, "00:05"; 604 gives
        // 605 s, 10 min 5 s, "10:05".
        foreach (var (time, text) in new[] { (4, "00:05"), (44, "00:45"), (64, "01:05"), (604, "10:05") })
        {
            h.Serve("on FindReward\nreply 0 Time=" + time);
            h.Do("click UI Root/RoomPanel/room/RoomTask TaskFrameIn");
            Assert.True(h.Until(() => Text(h, "RoomTask/timeLabel") == "剩余时间: " + text), Text(h, "RoomTask/timeLabel"));
        }
    }

    // Rule: setSeat for each local seat (next seat down, the one after up)
    [Theory]
    [InlineData(1, 2, 3, "Bob", "Cat")]
    [InlineData(2, 1, 3, "Cat", "Bob")]
    [InlineData(3, 2, 1, "Cat", "Bob")]
    public void SetSeat_MapsSeatsRelativeToTheLocalSeat(int mine, int bob, int cat, string down, string up)
    {
        // Rewrites only the seat map; the local actor 7 takes seat mine. For 3, 2, 1 the next seat
        // wraps to 1 (Cat, down), then 2 (Bob, up).
        using var h = Enter(Seats.Replace("{7: 2, 8: 3, 9: 1}", "{7: " + mine + ", 8: " + bob + ", 9: " + cat + "}"));
        Assert.True(h.Until(() => Panel(h).playerDict.Count == 3), h.Out);
        Assert.Equal(down, Text(h, "downFrame/nameLabel"));
        Assert.Equal(up, Text(h, "upFrame/nameLabel"));
    }

    // Rule: PlayerFrame's win rate (3 wins 1 loss, no games)
    [Fact]
    public void PlayerFrame_WinRate()
    {
        using var h = Enter();
        Assert.True(h.Until(() => Text(h, "downFrame/nameLabel") == "Bob"), h.Out);
        // 3 wins out of 4 games gives 75%; a player with no games shows 0%.
        Assert.Equal("75%", Text(h, "myFrame/WinningLabel"));
        Assert.Equal("0%", Text(h, "downFrame/WinningLabel"));
    }

    // Rule: sortCard grouping (sets marked 8, pairs taking a single 10 apart, single pairs) and the ten-column merge
    [Theory]
    [InlineData("13 11 11 11 52 52 12 14 14 14 14 55", "14*,14*,14*,14* 11*,11*,11* 52,52,12 13 55")]
    [InlineData("12 16 52", "12,52 16")]
    [InlineData("11 12 13 14 15 16 17 18 19 20 51 51 51", "51*,51*,51* 11,20 12 13 14 15 16 17 18 19")]
    [InlineData("11 11 12 12 13 13 14 14 15 15 16 16 17 17 18 18 19 19 51 51 51 20", "51*,51*,51* 11,11,20 12,12 13,13 14,14 15,15 16,16 17,17 18,18 19,19")]
    [InlineData("11 51 12 13 14 15 16 17 18 19 29 39 20 30 40 50 59 69 60 70", "19*,29*,39* 20*,30*,40* 50*,60*,70* 59,69 11,51 12,18 13,17 14 15 16")]
    public void SortCard_GroupsColumns(string ids, string columns)
    {
        // Each id becomes a bare CardData. sortCard runs on a fresh RoomPanel component, without a
        // harness.
        List<CardData> cards = ids.Split(' ').Select(s => new CardData { id = byte.Parse(s) }).ToList();
        List<List<CardData>> sorted = new GameObject().AddComponent<RoomPanel>().sortCard(cards);
        // Columns are joined with spaces and cards with commas; "*" marks cards whose gameAction
        // is 8. In "12 16 52", 12 and 52 (types 1 and 11) pair up and 16 stands alone.
        Assert.Equal(columns, string.Join(" ", sorted.Select(c => string.Join(",", c.Select(d => d.id + (d.gameAction == 8 ? "*" : ""))))));
    }

    // Rule: CardData.type from the id (last digit 0, 50 and up)
    [Theory]
    [InlineData(11, 0)]
    [InlineData(23, 2)]
    [InlineData(20, 9)]
    [InlineData(51, 10)]
    [InlineData(57, 16)]
    [InlineData(60, 19)]
    public void CardData_TypeFromId(byte id, int type)
    {
        // The last digit gives the type (23 → 2), a last digit of 0 maps to 9 (20 → 9), and ids
        // from 51 add 10 (57 → 16, 60 → 19).
        Assert.Equal(type, new CardData { id = id }.type);
    }
}
