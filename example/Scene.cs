// The host's scene: the panels, widgets and prefabs the game's scripts expect, as a Unity scene holds them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using com.spring.paohuzi;
using com.spring.paohuzi.effect;

// Stands in for the scene's NGUI button components (UIButtonMessage, UIButtonActivate):
// a click sends a message to a target and shows or hides an object.
public class SceneButton : MonoBehaviour
{
    public GameObject target;
    public string message;
    public GameObject show;
    public GameObject hide;

    void OnClick()
    {
        if (hide) hide.SetActive(false);
        if (show) show.SetActive(true);
        if (target) target.SendMessage(message);
    }
}

public static class Scene
{
    // Top-level objects made here (the prefab holder is inactive, so Find on active objects misses it).
    internal static readonly List<GameObject> roots = new List<GameObject>();

    // Builds "UI Root" with every panel (all fields filled before any Awake runs) and registers the prefabs.
    public static GameObject Build()
    {
        roots.Clear();
        roots.Add(new GameObject("StartUp"));
        roots[0].AddComponent<StartUp>();
        RegisterPrefabs();

        GameObject root = new GameObject("UI Root");
        roots.Add(root);
        root.SetActive(false);
        LoginScale scale = root.AddComponent<LoginScale>();
        scale.mainPanel = root;
        Fill(scale);
        scale.bgList.Add(scale.startBg);

        LoginPanel login = Add<LoginPanel>(root, "LoginPanel");
        registerPanel register = Add<registerPanel>(root, "registerPanel");
        UserIdManager account = Add<UserIdManager>(root, "UserIdManager");
        GameObject createPlayer = Child(root, "createPlayerPanel");
        LobbyPanel lobby = Add<LobbyPanel>(root, "GameLobbyPanel");
        ShopPanel shop = Add<ShopPanel>(root, "ShopPanel");
        UserInofPanel info = Add<UserInofPanel>(root, "UserInofPanel");
        GameObject settings = Child(root, "SettingPanel");
        GoodLuckPanel luck = Add<GoodLuckPanel>(root, "GoodLuckPanel");
        GameObject roomPanel = Child(root, "RoomPanel");
        SystemMessage message = Add<SystemMessage>(root, "SystemMessage", 0, 374);

        // Login: the inputs and labels directly under the panel, the cover and form parts as placeholders.
        login.shopPanel = shop.gameObject;
        login.createPlayerPanel = createPlayer;
        login.GameLobbyPanel = lobby.gameObject;
        login.RoomPanel = roomPanel;
        Fill(login);
        login.loginLater.SetActive(false);
        login.waitPanel.SetActive(false);
        Button(login.gameObject, "registerButton", null, null, register.gameObject);
        Button(login.gameObject, "accountButton", null, null, account.gameObject);

        register.ipInput = login.ipInput;
        Fill(register);
        register.waitPanel.SetActive(false);
        Button(register.gameObject, "closeButton", null, null, null, register.gameObject);

        // Account security: one form; leaving each input runs its check.
        account.UIInputList = new List<UIInput>();
        var checks = new (string, EventDelegate.Callback)[] {
            ("userName", account.checkUser), ("passWord", account.checkPwd), ("mailPhone", account.checkMailPhone),
            ("code", account.checkCodeStr), ("newPassWord", account.getNewPasswrod1) };
        foreach (var (name, check) in checks)
        {
            UIInput input = (UIInput)Widget(account.gameObject, name, typeof(UIInput));
            EventDelegate.Add(input.onSubmit, check);
            account.UIInputList.Add(input);
        }
        Button(account.gameObject, "closeButton", null, null, null, account.gameObject);

        // Lobby, with the daily login reward inside it.
        loginRewardPrefab reward = Add<loginRewardPrefab>(lobby.gameObject, "loginRewardPanel");
        reward.grid = Child(reward.gameObject, "grid").transform;
        for (int i = 0; i < 7; i++)
        {
            RewardItem item = Add<RewardItem>(reward.grid.gameObject, "item" + i, 120 * i);
            item.turnEffect = Turn(item.gameObject);
            Fill(item);
        }
        Fill(reward);
        Button(reward.gameObject, "closeButton", null, null, null, reward.gameObject);
        reward.gameObject.SetActive(false);
        lobby.RoomPanel = roomPanel;
        lobby.shopPanel = shop.gameObject;
        lobby.loginRewardPanel = reward.gameObject;
        lobby.systemMessage = message;
        Fill(lobby);
        Button(lobby.gameObject, "userInfoButton", null, null, info.gameObject);
        Button(lobby.gameObject, "settingButton", null, null, settings);

        Fill(shop);
        Button(shop.gameObject, "closeButton", null, null, null, shop.gameObject);

        // Profile, with the avatar chooser inside it (its goShop hides the profile too).
        ChooseHeadPanel head = Add<ChooseHeadPanel>(info.gameObject, "ChooseHeadPanel");
        head.ShopPanel = shop.gameObject;
        head.userInfoPanel = info;
        Fill(head, "game", "curChoose");
        head.wait.SetActive(false);
        head.gameObject.SetActive(false);
        Fill(info);
        Button(info.gameObject, "headButton", null, null, head.gameObject);
        Button(info.gameObject, "closeButton", null, null, null, info.gameObject);

        // Settings: the widgets each script reads in Awake sit on the same object.
        foreach (bool isSound in new[] { false, true })
        {
            GameObject slider = Child(settings, isSound ? "soundSlider" : "musicSlider");
            slider.AddComponent<UISlider>();
            slider.AddComponent<MySoundVolume>().isSound = isSound;
        }
        Fill(Add<SoundVolumeManager>(settings, "musicSwitch"));
        foreach (bool isOn in new[] { true, false })
        {
            GameObject toggle = Child(settings, isOn ? "vibrateOn" : "vibrateOff");
            toggle.AddComponent<UIToggle>();
            toggle.AddComponent<VibrateManager>().isOn = isOn;
        }
        Button(settings, "closeButton", null, null, null, settings);

        // Good-luck machine: nine bet faces and nine lamps.
        luck.apples = new ApplePrefab[9];
        luck.items = new AppleItem[9];
        for (int i = 0; i < 9; i++)
        {
            luck.apples[i] = Fill(Add<ApplePrefab>(luck.gameObject, "apple" + i, 100 * i - 400, -200));
            luck.items[i] = Fill(Add<AppleItem>(luck.gameObject, "item" + i, 100 * i - 400, 100));
            // A lamp's id is the code its apple bets with, the BetFace event's ItemId.
            luck.items[i].id = i * 2 + 1;
        }
        Fill(luck);
        Button(luck.gameObject, "closeButton", null, null, null, luck.gameObject);

        BuildRoom(roomPanel, lobby.gameObject, luck.gameObject, scale);
        Fill(message);

        foreach (GameObject panel in new[] { register.gameObject, account.gameObject, createPlayer, lobby.gameObject,
            shop.gameObject, info.gameObject, settings, luck.gameObject, roomPanel })
            panel.SetActive(false);
        root.SetActive(true);
        return root;
    }

    // The room: RoomPanelOL, RoomUi and PlayCardManage on "room"; cards are laid out in its frame
    // (screen centre = origin, colliders to hit at z -10, cards at z 0).
    static void BuildRoom(GameObject roomPanel, GameObject lobby, GameObject luck, LoginScale scale)
    {
        GameObject room = Child(roomPanel, "room");
        RoomPanelOL ol = room.AddComponent<RoomPanelOL>();
        RoomUi ui = room.AddComponent<RoomUi>();
        PlayCardManage play = room.AddComponent<PlayCardManage>();
        ol.roomUi = ui;
        Fill(ol);
        play.roomPanelOL = ol;
        ui.roomPanelOL = ol;
        ui.GameLobbyPanel = lobby;
        ui.goodLuck = luck;

        ui.cardGrid = Child(room, "cardGrid").transform;
        ui.dealCardGrid = Child(Child(room, "deal", 0, 120), "dealCardGrid").transform;
        ui.handCardGrid = Child(room, "handCardGrid", -292.5f, -206, -10).transform;
        for (int i = 0; i < 10; i++)
        {
            CardPosition cp = Add<CardPosition>(ui.handCardGrid.gameObject, "CardPosition", 65 * i);
            cp.gameObject.AddComponent<BoxCollider>().size = new Vector3(65, 240, 0);
        }
        Child(room, "PlayColider", 0, 80, -10).AddComponent<BoxCollider>().size = new Vector3(800, 300, 0);

        // Seats at the screen's left and right edges (LoginScale keeps them there).
        ui.myFrame = Frame(room, "myFrame", -512, -150, true, new Vector3(200, 120, 0));
        ui.downFrame = Frame(room, "downFrame", 512, 150, false, new Vector3(-200, -40, 0));
        ui.upFrame = Frame(room, "upFrame", -512, 150, true, new Vector3(200, -40, 0));
        scale.leftOffsetList.AddRange(new[] { ui.myFrame.gameObject, ui.upFrame.gameObject });
        scale.rightOffsetList.Add(ui.downFrame.gameObject);

        // Meld choices: three rows chained leftwards.
        ui.eatCardGrid = Child(room, "eatCardGrid", 300, 0).transform;
        var rows = new EatCardListPrefab[3];
        for (int i = 0; i < 3; i++) rows[i] = Add<EatCardListPrefab>(ui.eatCardGrid.gameObject, "eatCardList" + i);
        for (int i = 0; i < 3; i++)
        {
            rows[i].roomPanelOL = ol;
            rows[i].countId = i;
            rows[i].nextEatCardList = i < 2 ? rows[i + 1] : null;
            Fill(rows[i], "nextEatCardList");
            rows[i].gameObject.SetActive(false);
        }

        // Operation buttons: claim, eat, win (each a sprite and a collider), give up, background.
        // They and the meld choices keep their place in proportion to the screen's width.
        ui.operationPanel = Child(room, "operationPanel");
        ui.operationButton = Child(room, "operationButton", 200, -30).transform;
        scale.positionScaleList.AddRange(new[] { ui.operationButton.gameObject, ui.eatCardGrid.gameObject });
        GameObject buttons = ui.operationButton.gameObject;
        foreach (var (name, method) in new[] { ("touch", "actoinTouch"), ("eat", "actoinEat"), ("win", "actoinWin") })
        {
            GameObject b = Button(buttons, name, room, method, name == "eat" ? ui.eatCardGrid.gameObject : null);
            Add<UISprite>(b, "sprite");
            b.AddComponent<BoxCollider>().size = new Vector3(80, 80, 0);
        }
        Button(buttons, "giveUp", room, "actoinGiveUp");
        Add<UISprite>(buttons, "background");

        ui.messageOb = Child(room, "messageOb", 0, 250);
        ui.messageLabel = Add<UILabel>(ui.messageOb, "messageLabel");
        ui.waitLabel = Child(room, "waitLabel", 0, 40);
        ui.waitLabel.AddComponent<UILabel>().text = "等待其他玩家加入";
        ui.waitLabel.AddComponent<QLabelEffect>();
        ui.outRoom = Child(room, "outRoom");
        ui.outRoom.AddComponent<TimingClose>();

        // Settlement: fan/tun label grids, eight meld groups of four cards.
        BalancePanel balance = Add<BalancePanel>(room, "balancePanel");
        balance.roomPanelOL = ol;
        balance.LabelGridFan = Child(balance.gameObject, "LabelGridFan").transform;
        balance.LabelGridTun = Child(balance.gameObject, "LabelGridTun").transform;
        for (int i = 0; i < 8; i++)
        {
            Add<UILabel>(balance.LabelGridFan.gameObject, "label" + i, 0, -30 * i);
            Add<UILabel>(balance.LabelGridTun.gameObject, "label" + i, 0, -30 * i);
        }
        balance.cardGrid = Child(balance.gameObject, "cardGrid").transform;
        for (int i = 0; i < 8; i++)
        {
            CardGroupPrefab group = Add<CardGroupPrefab>(balance.cardGrid.gameObject, "group" + i, 60 * i);
            group.cardPrefab0 = Card(group.gameObject, "cardPrefab0");
            group.cardPrefab1 = Card(group.gameObject, "cardPrefab1");
            group.cardPrefab2 = Card(group.gameObject, "cardPrefab2");
            group.cardPrefab3 = Card(group.gameObject, "cardPrefab3");
            Fill(group).gameObject.SetActive(false);
        }
        Fill(balance);
        foreach (GameObject go in new[] { balance.drawOb, balance.endOb, balance.UpDan, balance.DownDan }) go.SetActive(false);
        Button(balance.gameObject, "closeButton", null, null, null, balance.gameObject);
        ui.balancePanel = balance;

        Fill(ui);
        foreach (GameObject go in new[] { ui.buttonAndroid, ui.labelManager, ui.operationPanel, buttons, ui.eatCardGrid.gameObject,
            ui.outRoom, ui.slideOb, ui.messageOb, balance.gameObject })
            go.SetActive(false);

        // Task drawer and chest; its reward effects appear in the room.
        RoomTask task = Add<RoomTask>(room, "RoomTask", 0, 200);
        task.topPanel = room.transform;
        Fill(task);
        task.ButtonOut.SetActive(false);

        // Chat pickers: phrases and faces (100 and up for VIP).
        GameObject talk = Child(room, "talkPicker");
        string[] phrases = { "快点吧，我等得花儿都谢了", "你的牌打得太好了", "不要走，决战到天亮", "大家好，很高兴见到各位" };
        for (int i = 0; i < phrases.Length; i++)
        {
            LanguaugePrefab item = Add<LanguaugePrefab>(talk, "item" + i, 0, -40 * i);
            item.talkText = phrases[i];
            item.ob = talk;
        }
        GameObject look = Child(room, "lookPicker");
        int[] faces = { 1, 2, 3, 4, 101, 102 };
        for (int i = 0; i < faces.Length; i++)
        {
            LookTalkPrefab item = Add<LookTalkPrefab>(look, "item" + i, 60 * i);
            item.id = faces[i];
            item.ob = look;
            Fill(item);
        }
        talk.SetActive(false);
        look.SetActive(false);
        Button(room, "talkButton", null, null, talk);
        Button(room, "lookButton", null, null, look);
    }

    // A seat: every widget PlayerFrame drives, the score template "胡息" and a 30x30 grid for melds.
    static PlayerFrame Frame(GameObject room, string name, float x, float y, bool isLeft, Vector3 payCardPos)
    {
        PlayerFrame f = Add<PlayerFrame>(room, name, x, y);
        f.isLeft = isLeft;
        f.LabelScore = Add<UILabel>(f.gameObject, "LabelScore");
        f.LabelScore.text = "胡息";
        f.playcardTransform = Child(f.gameObject, "playcardTransform", 0, -100).transform;
        UIGrid grid = f.playcardTransform.gameObject.AddComponent<UIGrid>();
        grid.cellWidth = 30;
        grid.cellHeight = 30;
        f.clockOb = Child(f.gameObject, "clockOb");
        f.clockOb.AddComponent<TweenRotation>();
        f.head = Add<UITexture>(f.gameObject, "head");
        f.head.gameObject.AddComponent<BoxCollider>();
        f.turnEffect = Turn(f.gameObject);
        f.payCardPos = Child(f.gameObject, "payCardPos", payCardPos.x, payCardPos.y);
        Fill(f);
        foreach (GameObject go in new[] { f.clockOb, f.bankerOb, f.info, f.InformationOb1, f.InformationOb2, f.InformationOb3,
            f.talkTextPrefab.gameObject, f.lookFrame.gameObject })
            go.SetActive(false);
        return f;
    }

    // Prefabs live under one inactive holder, so their scripts only run in the copies.
    static void RegisterPrefabs()
    {
        GameObject holder = new GameObject("Prefabs");
        roots.Add(holder);
        holder.SetActive(false);
        Register("Prefabs/cardPrefab", Card(holder, "cardPrefab").gameObject);
        Register("Prefabs/cardLongPrefab", Card(holder, "cardLongPrefab").gameObject);
        Register("Prefabs/cardVerso", Add<UISprite>(holder, "cardVerso").gameObject);
        Register("Prefabs/headPrefabs", Fill(Add<HeadPrefabs>(holder, "headPrefabs")).gameObject);
        Register("Prefabs/PayCardEffectPrefab", Fill(Add<EatCardEffect>(holder, "PayCardEffectPrefab")).gameObject);
        Register("Prefabs/CardHuEffectPrefab", Fill(Add<EatCardEffect>(holder, "CardHuEffectPrefab")).gameObject);
        foreach (string name in new[] { "Task_EffectMoney", "Task_EffectDiamond", "Task_EffectCoupon" })
        {
            GameObject go = Child(holder, name);
            go.AddComponent<BoxCollider>().size = new Vector3(200, 100, 0);
            Register("Prefabs/" + name, Fill(go.AddComponent<DiamondEffect>()).gameObject);
        }
        Register("effectAtlas", Add<UIAtlas>(holder, "effectAtlas").gameObject);
        Register("Prefabs/promptPanel", Fill(Add<PromptPanel>(holder, "promptPanel")).gameObject);
        GameObject table = Child(holder, "TablePrefab");
        TablePrefab tp = table.AddComponent<TablePrefab>();
        tp.boxCollider = table.AddComponent<BoxCollider>();
        Register("Prefabs/TablePrefab", Fill(tp).gameObject);
        Register("Prefabs/AppGamePrefab", Fill(Add<AppGamePrefab>(holder, "AppGamePrefab")).gameObject);
        Register("Prefabs/TaskItemPrefab", Fill(Add<TaskItemPrefab>(holder, "TaskItemPrefab")).gameObject);
        Register("Prefabs/GoodsItemPrefab", Fill(Add<GoodsItemPrefab>(holder, "GoodsItemPrefab")).gameObject);
    }

    static void Register(string path, GameObject go) => Resources.Register(path, go);

    // A card: its collider (60x180) before the script, then the sprites and light.
    static CardPrefab Card(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<BoxCollider>().size = new Vector3(60, 180, 0);
        return Fill(go.AddComponent<CardPrefab>());
    }

    // A card flip with its front and back; the receiver is left for the caller.
    static TurnEffect Turn(GameObject parent) => Fill(Add<TurnEffect>(parent, "turnEffect"), "eventReceiver");

    static GameObject Button(GameObject parent, string name, GameObject target, string message, GameObject show = null, GameObject hide = null)
    {
        SceneButton b = Add<SceneButton>(parent, name);
        b.target = target;
        b.message = message;
        b.show = show;
        b.hide = hide;
        return b.gameObject;
    }

    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(GameObject parent, string name, float x = 0, float y = 0) where T : Component =>
        Child(parent, name, x, y).AddComponent<T>();

    // A placeholder child of the field's type; an input gets its label, a nested script its own fields.
    static Component Widget(GameObject parent, string name, Type type)
    {
        Component c = Child(parent, name).AddComponent(type);
        if (c is UIInput input) input.label = Add<UILabel>(c.gameObject, "Label");
        else if (type.Assembly == typeof(StartUp).Assembly) Fill(c);
        return c;
    }

    // Fills the script's empty public fields as Unity's serializer would leave them (strings "",
    // lists and arrays empty), with one blank child per object field, named as the field.
    static T Fill<T>(T script, params string[] keep) where T : Component
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            if (f.DeclaringType.Assembly != typeof(StartUp).Assembly || f.IsInitOnly || f.GetValue(script) != null
                || Array.IndexOf(keep, f.Name) >= 0) continue;
            if (t == typeof(string)) f.SetValue(script, "");
            else if (t == typeof(GameObject)) f.SetValue(script, Child(script.gameObject, f.Name));
            else if (t == typeof(Transform)) f.SetValue(script, Child(script.gameObject, f.Name).transform);
            else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(script, Widget(script.gameObject, f.Name, t));
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(script, Activator.CreateInstance(t));
            else if (t.IsArray) f.SetValue(script, Array.CreateInstance(t.GetElementType(), 0));
        }
        return script;
    }
}
