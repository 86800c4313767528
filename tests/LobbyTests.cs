/*
 * Exercises the lobby, shop, task list, login reward, system-message banner, settings, lucky-bet
 * panel, touch and shake input, small UI effects, and three helpers: DataBase listeners,
 * GlobalManager timers and TouchDispatch. Each test builds its own Harness, usually logs in, then
 * scripts server lines with Serve (a reply to an awaited op, or a pushed event) or drives the UI
 * with Do commands. It checks panel visibility, label text and the console log read through Out.
 * Network results are awaited with Until or Printed because the script runs on another thread.
 * Frame-driven effects are stepped with Frames and checked at exact counts.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using com.spring.paohuzi;
using com.spring.paohuzi.domain;
using com.spring.paohuzi.effect;
using com.spring.paohuzi.socket;
using garnotix.units;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    /// <summary>
    /// Keeps its trailing slash because child names such as "tableGrid/item0" are appended to it
    /// directly.
    /// </summary>
    const string Lobby = "UI Root/GameLobbyPanel/";

    /// <summary>
    /// Regex.Escape makes the search literal, so "[" in "[debug]" is not read as pattern syntax;
    /// matches do not overlap.
    /// </summary>
    static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

    static string Text(Harness h, string path) => h.Get<UILabel>(path).text;

    static bool Active(Harness h, string path) => h.Find(path).activeSelf;

    /// <summary>
    /// The `if (parent)` test uses Unity's Object-to-bool conversion, so a null or destroyed parent
    /// leaves the object at the scene root.
    /// </summary>
    static T Make<T>(string name, Component parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent) go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The cast to GameObject requires the resource at this path to be a GameObject prefab; the
    /// component is taken from the spawned root.
    /// </summary>
    static T Spawn<T>(string prefab) where T : Component =>
        ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab))).GetComponent<T>();

    [Fact]
    public void LobbyTableEntersRoomOrPromptsShop()
    {
        using var h = new Harness();
        h.Login();
        // After login the lobby has six tables, and the third table's collider is disabled so it
        // cannot be clicked.
        Assert.Equal(6, h.Find(Lobby + "tableGrid").transform.childCount);
        Assert.Equal("anzuo", h.Get<UISprite>(Lobby + "tableGrid/item0/TableSprite").spriteName);
        Assert.False(h.Get<BoxCollider>(Lobby + "tableGrid/item2").enabled);
        Assert.Equal("app_3", h.Get<UISprite>(Lobby + "appGrid/item2/appIcon").spriteName);
        h.Do("click " + Lobby + "appGrid/item0");
        Assert.True(h.Printed("[info] prompt " + Game.game.messageDict[12]));
        h.Do("click UI Root/promptPanel ok");

        // A gold of 299 is one below the 300 that entering a room needs; the first table is
        // refused at 299 and the second is entered once gold is set to 300.
        h.Serve("on GetReward\nreply 0 Type=0b Money=299L\n");
        Assert.True(h.Until(() => Game.game.myPlayer.Gold == 299));
        h.Do("click " + Lobby + "tableGrid/item0");
        Assert.True(h.Printed("[info] prompt " + Game.game.messageDict[31]));
        Assert.False(Active(h, "UI Root/RoomPanel"));
        // Confirming the refusal prompt opens the shop rather than the room.
        h.Do("click UI Root/promptPanel ok");
        Assert.True(Active(h, "UI Root/ShopPanel"));

        Game.game.myPlayer.Gold = 300;
        h.Do("click " + Lobby + "tableGrid/item1");
        Assert.True(Active(h, "UI Root/RoomPanel"));
        Assert.False(Active(h, "UI Root/GameLobbyPanel"));
        // Entering a room switches panels and sends the Join op to the server.
        Assert.True(h.Printed("op Join"));
    }

    [Fact]
    public void ShopListsGoodsAndBuys()
    {
        using var h = new Harness();
        h.Login();
        // Replies to GetShop with two goods; the shop grid names its rows "item" plus ShopId,
        // which the paths below rely on.
        h.Serve("on GetShop\nreply 0 ShopProperties=[{ShopId: 41, Price: 1000, Description: \"头像\"}, {ShopId: 42, Price: 50, Description: \"喇叭\"}]\n");
        // Waits for the last id so the shop data is complete before the panel is opened.
        Assert.True(h.Until(() => Game.game.shopPropDict.ContainsKey(42)));
        h.Do("click UI Root/GameLobbyPanel goShop");
        Assert.Equal("头像", Text(h, "UI Root/ShopPanel/grid/item41/functionLabel"));
        Assert.Equal("50金币", Text(h, "UI Root/ShopPanel/grid/item42/priceLabel"));

        // Buying first shows a confirmation built from price and description; BuyShop, with ShopId
        // as an int, is sent only after ok.
        h.Do("click UI Root/ShopPanel/grid/item41 buyShop");
        Assert.True(h.Printed("[info] prompt 是否花费1000金币购买头像？"));
        h.Do("click UI Root/promptPanel ok");
        Assert.True(h.Printed("op BuyShop ShopId=41:int"));
        // Gold is taken from the reply's Money (4000), not computed locally; the wait for a second
        // GetItems shows a successful buy refreshes the items.
        h.Serve("on BuyShop\nreply 0 Money=4000L\n");
        Assert.True(h.Printed("[info] prompt 购买成功"));
        Assert.True(h.Until(() => Count(h.Out, "op GetItems") == 2));
        Assert.Equal(4000, Game.game.myPlayer.Gold);

        h.Do("click UI Root/promptPanel ok", "click UI Root/ShopPanel/grid/item42 buyShop", "click UI Root/promptPanel ok");
        // An error code in the reply becomes a prompt instead of a gold change.
        h.Serve("on BuyShop\nreply NotEnoughMoney\n");
        Assert.True(h.Printed("[info] prompt 游戏币不够"));
    }

    [Fact]
    public void TaskListShowsClaimsAndRedraws()
    {
        using var h = new Harness();
        h.Login();
        // Quest fields use byte keys. Progress shows key 5 minus key 7 over key 5: 901 has 3 and
        // 1, giving "2/3". Key 8 true shows the claim button instead of the progress bar.
        h.Serve("on GetQuest\nreply 0 Properties={901: {0b: 901, 2b: \"赢3局\", 3b: 500, 5b: 3, 7b: 1, 8b: false, 9b: false}, " +
            "902: {0b: 902, 2b: \"登录\", 4b: 5, 5b: 1, 7b: 0, 8b: true, 9b: false}}\n");
        string a = Lobby + "taskGrid/item901/", b = Lobby + "taskGrid/item902/";
        Assert.True(h.Until(() => h.Find(b + "button") != null));
        Assert.Equal("赢3局", Text(h, a + "datailLabel"));
        Assert.Equal("500金币", Text(h, a + "RewardLabel"));
        Assert.Equal("2/3", Text(h, a + "progressLabel"));
        Assert.True(Active(h, a + "progressOb") && !Active(h, a + "button"));
        Assert.Equal("5紫钻", Text(h, b + "RewardLabel"));
        Assert.True(Active(h, b + "button") && !Active(h, b + "progressOb"));

        // The row switches to its finished state right after the click, before any reply to this
        // GetQuest arrives.
        h.Do("click " + Lobby + "taskGrid/item902 getReward");
        Assert.True(h.Printed("op GetQuest QuestId=902:int"));
        Assert.True(Active(h, b + "finish") && !Active(h, b + "button"));

        // The reply carries only key 9 for 902, and QuestChanged updates 901 in place: 3 − 0 gives
        // "3/3", and key 8 true shows its button.
        h.Serve("on GetQuest\nreply 0 Properties={902: {9b: true}}\nevent QuestChanged Properties={901: {7b: 0, 8b: true}}\n");
        Assert.True(h.Until(() => Text(h, a + "progressLabel") == "3/3"));
        Assert.True(Active(h, a + "button"));
        // Partial updates must not add rows: the grid keeps one child per taskDict entry.
        Assert.Equal(Game.game.taskDict.Count, h.Find(Lobby + "taskGrid").transform.childCount);
    }

    [Fact]
    public void LoginRewardFlipsTheDay()
    {
        using var h = new Harness();
        h.Login();
        // Count=2 means days 0 and 1 already show their front; day 2 starts on its back and flips,
        // and later days stay on their back.
        h.Serve("on GetReward\nreply 0 Type=0b Count=2\n");
        string grid = Lobby + "loginRewardPanel/grid/item";
        Assert.True(h.Until(() => Active(h, Lobby + "loginRewardPanel")));
        Func<int, bool> front = i => Active(h, grid + i + "/turnEffect/front");
        Assert.True(front(0) && front(1) && !front(2) && !front(3) && !front(6));
        Assert.True(Active(h, grid + "2/turnEffect/verso") && Active(h, grid + "6/turnEffect/verso"));
        // Fifteen frames finish the flip of day 2, leaving it on its front at full horizontal
        // scale.
        h.Frames(15);
        Assert.True(front(2) && !Active(h, grid + "2/turnEffect/verso"));
        Assert.Equal(1f, h.Find(grid + "2/turnEffect").transform.localScale.x);
        // The money labels come from LoginReply's RewardMoney list: index 2 is "300". Day labels
        // number from index + 1, so index 6 reads 7.
        Assert.Equal("300", Text(h, grid + "2/LabelMoney"));
        Assert.Equal("第7天", Text(h, grid + "6/LabelDay"));
        // loginDay is reset to -1 once the reward has been shown.
        Assert.Equal(-1, Game.game.loginDay);
    }

    [Fact]
    public void SystemMessagesQueueSlideAndEscapeQuits()
    {
        using var h = new Harness();
        h.Login();
        Transform banner = h.Find("UI Root/SystemMessage").transform;
        float y0 = banner.localPosition.y;
        h.Serve("event Message Age=\"维护通知\"\n");
        Assert.True(h.Until(() => Text(h, "UI Root/SystemMessage/textLabel") == "维护通知"));
        // After 20 frames the banner has slid 66 units down from its start.
        h.Frames(20);
        Assert.Equal(y0 - 66, banner.localPosition.y, 2);
        // A message that arrives while another is shown is queued: the label keeps the first text
        // until about 400 frames have run.
        h.Serve("event Message Age=\"第二条\"\n");
        Assert.True(h.Until(() => Count(h.Out, "[debug] event Message") == 2));
        Assert.Equal("维护通知", Text(h, "UI Root/SystemMessage/textLabel"));
        h.Frames(400);
        Assert.Equal("第二条", Text(h, "UI Root/SystemMessage/textLabel"));

        // Escape asks before quitting, and confirming logs Application.Quit. The banner is then
        // hidden and returned to its starting height.
        h.Do("key Escape");
        Assert.True(h.Printed("[info] prompt " + Game.game.messageDict[EM_MESSAGECODE.SYSTEM_CLOSE_APP]));
        h.Do("click UI Root/promptPanel ok");
        Assert.True(h.Printed("Application.Quit"));
        Assert.True(h.Until(() => !banner.gameObject.activeSelf));
        Assert.Equal(y0, banner.localPosition.y, 2);
    }

    [Fact]
    public void SettingsKeepVolumesAndVibration()
    {
        using var h = new Harness();
        h.Login();
        const string s = "UI Root/SettingPanel/";
        h.Do("click " + Lobby + "settingButton");
        UISlider music = h.Get<UISlider>(s + "musicSlider");
        // PlayerPrefs were cleared by the harness, so the music slider starts at full volume.
        Assert.Equal(1f, music.value);
        // Setting the slider at once updates both MyTools.musicVolume and the saved preference.
        music.value = 0.25f;
        Assert.Equal(0.25f, MyTools.musicVolume);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat(SaveManager.KEY_VOLUME_MUSIC));

        // The switch's CloseMin sets the volume to 0. Reopening the panel shows the slider at 0,
        // and the switch's onOb child is active.
        h.Do("click " + s + "musicSwitch CloseMin");
        Assert.Equal(0f, MyTools.musicVolume);
        h.Do("click " + s + "closeButton", "click " + Lobby + "settingButton");
        Assert.Equal(0f, music.value);
        Assert.True(Active(h, s + "musicSwitch/onOb") && !Active(h, s + "musicSwitch/offOb"));
        h.Do("click " + s + "musicSlider OpenMax", "click " + s + "soundSlider CloseMin");
        Assert.Equal(1f, music.value);
        Assert.Equal(1f, MyTools.musicVolume);
        Assert.Equal(0f, PlayerPrefs.GetFloat(SaveManager.KEY_VOLUME_SOUND));

        // With preferences cleared, vibration is off and Vibrate logs nothing. After vibrateOn is
        // set, KEY_VIBRATE is 1 and Vibrate reaches Handheld.Vibrate.
        MyTools.Vibrate();
        Assert.DoesNotContain("Handheld.Vibrate", h.Out);
        h.Get<UIToggle>(s + "vibrateOff").value = false;
        h.Get<UIToggle>(s + "vibrateOn").value = true;
        Assert.Equal(1, PlayerPrefs.GetInt(SaveManager.KEY_VIBRATE));
        MyTools.Vibrate();
        Assert.Contains("Handheld.Vibrate", h.Out);
    }

    [Fact]
    public void GoodLuckBetAndResult()
    {
        using var h = new Harness();
        h.Login();
        const string p = "UI Root/GoodLuckPanel/";
        // Activating the panel fills each slot's face and odds labels.
        h.Find("UI Root/GoodLuckPanel").SetActive(true);
        Assert.Equal("苹果", Text(h, p + "apple1/FaceLabel"));
        Assert.Equal("x5", Text(h, p + "apple1/addsLabel"));
        Assert.Equal("BAR", Text(h, p + "apple8/FaceLabel"));
        // A bet on apple1 sends BetFace with ItemId 3 as a byte and Count 1 as an int, and its
        // label shows 100.
        h.Do("click " + p + "apple1 abetButton");
        Assert.True(h.Printed("op BetFace ItemId=3b:byte Count=1:int"));
        Assert.Equal("100", Text(h, p + "apple1/abetLabel"));

        // The result event shows the win. It shades every item except item1 and clears apple1's
        // bet back to "0".
        h.Serve("event BetFace ItemId=3 Money=500L\n");
        Assert.True(h.Until(() => Text(h, p + "winLabel") == "500"));
        for (int i = 0; i < 9; i++) Assert.Equal(i != 1, Active(h, p + "item" + i + "/shade"));
        Assert.Equal("0", Text(h, p + "apple1/abetLabel"));
    }

    [Fact]
    public void TouchListenersAndPCTextInput()
    {
        using var h = new Harness();
        int clicks = 0, doubles = 0;
        var drags = new List<Vector2>();
        Action onClick = () => clicks++;
        // The same delegate is added twice, but one tap counts one click, so the duplicate is not
        // stored.
        TouchManager.addEventListener(EventMessageType.onClick, onClick);
        TouchManager.addEventListener(EventMessageType.onClick, onClick);
        TouchManager.addEventListener(EventMessageType.onDoubleClick, () => doubles++);
        TouchManager.addEventListener(EventMessageType.onDrag, m => drags.Add(((TouchManager.MouseOrTouch)m.args[0]).delta));
        // A drag that starts and ends on the same object is a click. A drag to another object
        // reports a drag with delta (0, 374) and no click.
        h.Do("drag UI Root/LoginPanel UI Root/LoginPanel");
        Assert.Equal((1, 0, 0), (clicks, doubles, drags.Count));
        h.Do("drag UI Root/LoginPanel UI Root/SystemMessage", "wait 1");
        Assert.Equal((1, 0), (clicks, doubles));
        Assert.Equal(new[] { new Vector2(0, 374) }, drags);
        // Two quick taps count as two clicks plus one double click.
        h.Do("drag UI Root/LoginPanel UI Root/LoginPanel", "drag UI Root/LoginPanel UI Root/LoginPanel");
        Assert.Equal((3, 1), (clicks, doubles));
        TouchManager.removeEventListener(EventMessageType.onClick, onClick);
        h.Do("drag UI Root/LoginPanel UI Root/LoginPanel");
        Assert.Equal(3, clicks);

        // The text-input path under test is taken only on a desktop platform, so the platform is
        // set before startInput.
        Application.platform = RuntimePlatform.LinuxPlayer;
        var changes = new List<string>();
        string submitted = null;
        TouchManager.startInput(changes.Add, t => submitted = t);
        Input.inputString = "ab";
        h.Frames(1);
        Input.inputString = "\b";
        h.Frames(19);
        // Each typed character is reported separately and the backspace removes one. The entries
        // with a trailing "|" are interleaved across the 20 frames.
        Assert.Equal(new[] { "a", "ab", "ab|", "a", "a", "a|" }, changes);
        // The newline submits the text without itself, and "c" is reported as "ac" first. After
        // stopInput further input reports nothing.
        Input.inputString = "c\n";
        h.Frames(1);
        Assert.Equal("ac", submitted);
        TouchManager.stopInput();
        Input.inputString = "x";
        h.Frames(20);
        Assert.Equal("ac", changes[^1]);
    }

    // shake along each axis, at most once a second
    [Theory]
    [InlineData(1.6f, 0f, 0f)]
    [InlineData(0f, -1.6f, 0f)]
    [InlineData(0f, 0f, 1.6f)]
    public void ShakeOnEachAxis(float x, float y, float z)
    {
        using var h = new Harness();
        int shakes = 0;
        Action onShake = () => shakes++;
        // Shake is read from accelerometer events, so one event per frame is reported. The 32 idle
        // frames run before the listener is added.
        Input.accelerationEventCount = 1;
        TouchManager.listenShake = true;
        h.Frames(32);
        TouchManager.addEventListener(EventMessageType.onShake, onShake);
        // One spike followed by a zero frame gives one shake. The second spike comes 33 frames
        // after the first and counts again; the negative y row shows the sign does not matter.
        Input.acceleration = new Vector3(x, y, z);
        h.Frames(1);
        Input.acceleration = Vector3.zero;
        h.Frames(1);
        Assert.Equal(1, shakes);
        h.Frames(31);
        Input.acceleration = new Vector3(x, y, z);
        h.Frames(1);
        TouchManager.removeEventListener(EventMessageType.onShake, onShake);
        TouchManager.listenShake = false;
        Assert.Equal(2, shakes);
    }

    [Fact]
    public void WidgetsShowTheirEffects()
    {
        using var h = new Harness();
        var tabs = new GameObject("tabs");
        // The object is built inactive so every field is set before the components are enabled.
        tabs.SetActive(false);
        CenterOnClick centerOn = tabs.AddComponent<CenterOnClick>();
        centerOn.center = tabs.AddComponent<UICenterOnChild>();
        centerOn.mScrollView = tabs.AddComponent<UIScrollView>();
        centerOn.toggleList = new List<UIToggle> { Make<UIToggle>("tab0"), Make<UIToggle>("tab1") };
        centerOn.transformList = new List<Transform> { Make<Transform>("page0", tabs.transform), Make<Transform>("page1", tabs.transform) };
        tabs.SetActive(true);
        // Finishing a drag checks the first tab. Checking the second tab centers its page.
        centerOn.mScrollView.onDragFinished();
        Assert.True(centerOn.toggleList[0].value);
        centerOn.toggleList[1].value = true;
        Assert.Same(centerOn.transformList[1].gameObject, centerOn.center.centeredObject);

        UILabel ticket = Make<UILabel>("ticket");
        TicketLabelEffect flyUp = ticket.gameObject.AddComponent<TicketLabelEffect>();
        flyUp.to = new Vector3(0, 60, 0);
        flyUp.duration = 0.5f;
        // setInit sets the text at once. After 8 frames the label is partway along its 60-unit
        // rise, strictly between start and end.
        flyUp.setInit("+2参赛券");
        Assert.Equal("+2参赛券", ticket.text);
        h.Frames(8);
        Assert.InRange(ticket.transform.localPosition.y, 1f, 59f);

        TimingClose outRoom = Make<TimingClose>("outRoom");
        outRoom.duration = 3;
        UILabel wait = Make<UILabel>("waitLabel");
        wait.text = "等待";
        wait.gameObject.AddComponent<QLabelEffect>().duration = 2;
        // TimingClose with duration 3 is still active after three frames and inactive after the
        // fourth.
        h.Frames(3);
        Assert.True(outRoom.gameObject.activeSelf);
        // QLabelEffect adds dots to the text: one after 3 frames, three after 9, and back to one
        // after 12.
        Assert.Equal("等待.", wait.text);
        h.Frames(1);
        Assert.False(outRoom.gameObject.activeSelf);
        h.Frames(5);
        Assert.Equal("等待...", wait.text);
        h.Frames(3);
        Assert.Equal("等待.", wait.text);
        // Unity's overloaded == reports the destroyed ticket as null 20 frames after setInit.
        Assert.True(ticket == null);

        LinkPrefab link = Make<LinkPrefab>("link");
        link.label = Make<UILabel>("label", link);
        link.setInit("官方论坛", "http://127.0.0.1/forum");
        // Clicking the link opens its URL, which shows in the captured log.
        link.gameObject.SendMessage("OnClick");
        Assert.Equal("官方论坛", link.label.text);
        Assert.Contains("Application.OpenURL http://127.0.0.1/forum", h.Out);

        ShiftingEffect shift = Make<ShiftingEffect>("shiftingEffect");
        shift.style = ShiftingEffect.Style.Left;
        shift.label = Make<UILabel>("label", shift);
        shift.spriteOb = Make<UISprite>("sprite", shift);
        shift.setText("听牌");
        // For "听牌" the sprite sits at −(22 + 50 + 4) = −76.
        Assert.Equal(-(22 + 50 + 4), shift.spriteOb.transform.localPosition.x);
        // Text set while inactive does not move the sprite at once. It stays at −76, and only
        // after reactivation and 31 frames does it reach −65.
        shift.gameObject.SetActive(false);
        shift.setText("胡");
        shift.gameObject.SetActive(true);
        Assert.Equal(-76, shift.spriteOb.transform.localPosition.x);
        h.Frames(31);
        Assert.Equal(-(11 + 50 + 4), shift.spriteOb.transform.localPosition.x);

        PlayerNameEffect nameEffect = Make<PlayerNameEffect>("playerNameEffect");
        nameEffect.duration = 30;
        // With duration 30 the object sits 30 units down after 50 frames and is back at 0 after 30
        // more.
        nameEffect.OnAndOffEffect(true);
        h.Frames(50);
        Assert.Equal(-30, nameEffect.transform.localPosition.y, 3);
        h.Frames(30);
        Assert.Equal(0, nameEffect.transform.localPosition.y, 3);

        EatCardEffect eat = Spawn<EatCardEffect>("Prefabs/PayCardEffectPrefab");
        // Scale starts at 0 and reaches 0.8 by frame 12. The pay effect is destroyed by frame 40,
        // and the hu effect by frame 55, after showing its enlarged scales at frame 40.
        eat.transform.localScale = Vector3.zero;
        eat.setInit(3);
        EatCardEffect hu = Spawn<EatCardEffect>("Prefabs/CardHuEffectPrefab");
        hu.startHu();
        Assert.Equal("effect_3", eat.textSprite.spriteName);
        h.Frames(12);
        Assert.Equal(0.8f, eat.transform.localScale.x, 3);
        h.Frames(28);
        Assert.True(eat == null);
        Assert.Equal(1.5f, hu.effect.localScale.x, 3);
        Assert.Equal(2.5f, hu.textSprite.transform.localScale.y, 3);
        h.Frames(15);
        Assert.True(hu == null);

        DiamondEffect diamond = Spawn<DiamondEffect>("Prefabs/Task_EffectDiamond");
        // The star child exists by frame 9 within a bounded box. The whole effect is destroyed by
        // frame 94.
        diamond.Init("+5紫钻");
        Assert.Equal("+5紫钻", diamond.diamondLabel.text);
        h.Frames(9);
        Transform star = diamond.transform.Find("xingxing");
        Assert.Equal("xingxing", star.GetComponent<UISprite>().spriteName);
        Assert.InRange(star.localPosition.x, 0f, 100f);
        Assert.InRange(star.localPosition.y, 0f, 50f);
        h.Frames(85);
        Assert.True(diamond == null);
    }

    // Rule: DataBase listeners (added once, runOnce, removal during broadcast, destroyed targets dropped)
    [Fact]
    public void DataBaseListeners()
    {
        using var h = new Harness();
        var task = new TaskData();
        var calls = new List<string>();
        Action Named(string n) => () => calls.Add(n);
        Action once = Named("once"), a = Named("a"), b = Named("b"), self = null;
        Action remover = () => { calls.Add("remover"); task.removeListener(a); };
        self = () => { calls.Add("self"); task.removeListener(self); };
        ApplePrefab apple = Make<ApplePrefab>("apple");
        // The label lives on its own GameObject, so it can still be read after the apple is
        // destroyed.
        apple.abetLabel = Make<UILabel>("abetLabel");
        apple.abetLabel.text = "300";
        task.addListenerOnce(once);
        task.addListener(a);
        task.addListener(a);
        task.addListener(b);
        task.addListener(apple.Clear);
        task.addListener(remover);
        task.addListener(self);
        UnityEngine.Object.DestroyImmediate(apple.gameObject);
        // Broadcast calls listeners from last added to first, so "self" runs first and removes
        // only itself. "remover" drops a before it is reached. apple.Clear is skipped because its
        // object is destroyed, and "once" fires and is removed. The second pass gives remover and
        // b only, while a never runs and the duplicate add is logged.
        task.broadcast();
        task.broadcast();
        Assert.Equal(new[] { "self", "remover", "b", "once", "remover", "b" }, calls);
        Assert.Equal("300", apple.abetLabel.text);
        Assert.Contains("重复注册listener", h.Out);
    }

    // Rule: GlobalManager intervals (count, endless, removal inside a callback, same delegate twice) and timeouts
    [Fact]
    public void GlobalManagerIntervalsAndTimeouts()
    {
        using var h = new Harness();
        int counted = 0, endless = 0, removing = 0, twice = 0, timeout = 0, cancelled = 0;
        int next = 0;
        Action c = () => counted++, e = () => endless++, t = () => twice++, once = () => timeout++, cancel = () => cancelled++;
        Action k = () => next++, r = null;
        // On its second tick r removes itself and k. k was added after r, so it is removed before
        // its own second call, leaving next at 1.
        r = () => { if (++removing == 2) { GlobalManager.removeInterval(r); GlobalManager.removeInterval(k); } };
        // The counted interval stops after 3 calls, while the endless one ticks 11 times in these
        // 30 frames. Both registrations of t run, giving 22.
        GlobalManager.setInterval(c, 90, 3);
        GlobalManager.setInterval(e, 90);
        GlobalManager.setInterval(r, 90);
        GlobalManager.setInterval(k, 90);
        GlobalManager.setInterval(t, 90);
        GlobalManager.setInterval(t, 90);
        GlobalManager.setTimeout(once, 100);
        GlobalManager.setTimeout(cancel, 100);
        // A timeout removed before it is due never fires; the other fires exactly once.
        GlobalManager.removeTimeout(cancel);
        h.Frames(30);
        Assert.Equal(new[] { 3, 11, 2, 1, 22, 1, 0 }, new[] { counted, endless, removing, next, twice, timeout, cancelled });
        // One removeInterval(t) stops both registrations of t, so twice stays at 22.
        GlobalManager.removeInterval(t);
        GlobalManager.removeInterval(e);
        h.Frames(10);
        Assert.Equal(new[] { 11, 22 }, new[] { endless, twice });
    }

    // Rule: EventDispatch as TouchManager uses it (stop flag, target chain, removal)
    [Fact]
    public void TouchDispatchStopTargetsAndRemoval()
    {
        using var h = new Harness();
        var d = new TouchManager.TouchDispatch();
        var seen = new List<EventMessage>();
        // Each call makes a new closure, so a, b and c have distinct Target objects that the
        // message's target chain can tell apart.
        Action<EventMessage> Listener(bool stop) => m => { seen.Add(m); m.stop = stop; };
        Action<EventMessage> a = Listener(false), b = Listener(true), c = Listener(false);
        UIWidget widget = Make<UIWidget>("widget");
        Action gone = widget.MakePixelPerfect;
        d.addListener("t", gone);
        d.addListener("t", a);
        d.addListener("t", b);
        d.addListener("t", c);
        UnityEngine.Object.DestroyImmediate(widget.gameObject);
        // Listeners run in the order they were added, and the listener on the destroyed widget is
        // dropped. a runs, then b sets stop, so c never runs: two messages are seen, and the chain
        // holds a but not c.
        d.dispatch("t");
        Assert.Equal(2, seen.Count);
        Assert.Same(b.Target, seen[1].target.taget);
        Assert.True(seen[1].find(a.Target) && !seen[1].find(c.Target));
        Assert.False(d.hasListener("t", gone));

        // Without b, a and c both run. The second message's chain links back to a through prev.
        d.removeListener("t", b);
        seen.Clear();
        d.dispatch("t");
        Assert.Equal(2, seen.Count);
        Assert.Same(a.Target, seen[1].target.prev.taget);
        // Removing with a null delegate leaves no listener for "t", so getListener returns null.
        d.removeListener("t", (Action)null);
        Assert.Null(d.getListener("t"));
    }
}
