/*
 * Defines the byte keys that label each value in a request or event payload. UserClient pairs
 * these keys with values when it calls PhotonClient.send, for example Password with the login
 * token and ShopId with a shop number. The same key can carry different value types in different
 * operations, so what it holds depends on the OperationCode it is sent with. Assigned values run
 * from 1 to 157, with 33 and 39 left unused, and no two members share a value.
 */
namespace ALMETRA.Operations
{
    using System;
    /// <summary>
    /// The byte base type caps values at 255, so a new key must use a free number from 158 to 255
    /// or one of the unused gaps.
    /// </summary>
    public enum ParameterCode:byte
    {
        /// <summary>
        /// 玩家编号 已经预留 (服务器组成员使用)。
        /// </summary>
        ActorNr = 1,

        /// <summary>
        /// 文本
        /// </summary>
        Text=2,

        /// <summary>
        /// 操作结果。
        /// </summary>
        Status = 3,

        /// <summary>
        /// 操作的子命令。
        /// </summary>
        Type = 4,

        /// <summary>
        /// 项目号，ID，或者编号 (服务器组成员使用)。
        /// </summary>
        ItemId=5,

       
        /// <summary>
        /// 玩家登陆用户名
        /// </summary>
        UserName = 6,
        /// <summary>
        /// 玩家登陆密码
        /// </summary>
        Password = 7,
        /// <summary>
        /// 玩家性别
        /// </summary>

        Sex = 8,
        /// <summary>
        /// 玩家邮箱
        /// </summary>
        Email = 9,
        /// <summary>
        /// 玩家昵称
        /// </summary>
        NickName = 10,
        /// <summary>
        /// 玩家等级
        /// </summary>
        Grade = 11,
        /// <summary>
        /// 玩家经验
        /// </summary>
        Exp = 12,
       
        Score = 13,
        /// <summary>
        /// 玩家金币
        /// </summary>
        Money = 14,
        /// <summary>
        /// 玩家头像
        /// </summary>
        Avatar = 15,
        /// <summary>
        /// 玩家地区
        /// </summary>
        Area = 16,
        /// <summary>
        /// 玩家胜率
        /// </summary>
        Win = 17,
        Fail = 18,
        /// <summary>
        /// Login sends Unity's device unique identifier under this key.
        /// </summary>
        IMEI = 19,
        /// <summary>
        /// Login sends the device model text under this key.
        /// </summary>
        Name = 20,

        ActorLocationList =21,
        IsPlay = 22,
        /// <summary>
        /// Besides counts, this key carries the language number in the SetUser language request.
        /// </summary>
        Count = 23,
        Count2 = 24,
        Count3 = 25,
        Count4 = 26,

        RoomProperties = 27,

        UniqueId = 28,

        Vip = 29,

        Amount = 30,

        ChargeTime = 31,

        VipProperties = 32,
        /// <summary>
        /// The numbering skips 33 after VipProperties.
        /// </summary>
        Price = 34,
        Description = 35,
        SortId = 36,
        Valid = 37,

        ProductProperties = 38,

        /// <summary>
        /// The numbering skips 39 after ProductProperties.
        /// </summary>
        ItemProperties = 40,
        ShopProperties = 41,
        UserItemProperties = 42,

        
        IsNew = 43,
        IsHot = 44,

        Discount = 45,


        ProductId = 46,

        /// <summary>
        /// BuyShop sends the chosen shop number under this key and nothing else.
        /// </summary>
        ShopId = 47,

        AddTime=48,

        MaxCount=49,
        Color = 50,
        Title = 51,
        
		QuestId = 52,
        Smile = 53,
        Diamond=54,

		StartTime = 55,
		interval = 56,
		week = 57,
		content = 58,
        PayId=59,
        PayName=60,
        /// <summary>
        /// notifyOrder sends the order id string here, alongside PayId and ProductId.
        /// </summary>
        OrderId=61,
        IsSignupMatch = 62,
        Coupon=63,
		
		Type2 = 64,
        IsGM = 65,
         IsOnline = 66,
        Time = 67,

        GameId = 68,
        TargetActorNr = 69,
        Actors = 70,
        /// <summary>
        /// sendToken puts a whole Hashtable under this single key in a SetProperties request.
        /// </summary>
        Properties = 71,
        Broadcast = 72,
        ActorProperties = 73,
        GameProperties = 74,
        Cache = 75,
        ReceiverGroup = 76,
        /// <summary>
        /// This key carries raw receipt bytes in VerifyReceipt but a plain string in SendMail.
        /// </summary>
        Data = 77,
        /// <summary>
        /// SetUser requests put a sub-command byte here. UserClient uses 0x00 for avatar, 0x02 for
        /// sex, 0x04 for nickname with sex, avatar and area, and 0x05 for language.
        /// </summary>
        Code = 78,
        Flush = 79,
        LobbyId = 80,
        DeleteCacheOnLeave = 81,
        Group = 82,
        GroupsForRemove = 83,
        GroupsForAdd = 84,
        DeviceToken = 85,
        Platform = 86,

        NewUserName = 87,
        NewPassword = 88,
        Cards = 89,
        GameAction = 90,
        GroupTypeCards=91,
        GroupType = 92,
        BoolParam = 93,

        OpActorNr = 94,
        ItemId2 = 95,
        ItemId3 = 96,
        Chi_Bi=97,
        Sub_Chi_Bi=98,
        Odds = 99,
        Wonderful_fan=100,
        Wonderful_tun=101,
        /// <summary>
        /// 服务器组用户数据
        /// </summary>
        PlayerData = 102,
        /// <summary>
        /// 服务器组用户数据
        /// </summary>
        GameActionData=103,

        ActiveActor = 104,
        IsUseAI=105,
        IsHaveTurnTable = 106,
        IsHuGroup=107,
        IsAnyThig=108,
        Ranking = 109,
        Cause=110,
        RoundCount = 111,
        SubRoundCount = 112,
        AlreadySingUpCount = 113,
        NeedSingUpCount = 114,
        Reward = 115,
        Status2 = 116,

        Count5 = 117,
        WinFailStatus = 118,
        PreliminaryIsOver = 119,
        PlayNun = 120,
        ChampionCountKing = 121,
        ConsecutiveCountKing = 122,
        LastChampionKing = 123,
        /// <summary>
        /// Login sends the public address text or the loopback fallback here.
        /// </summary>
        Ip = 124,
        // Keys the room, login and settlement code reads, numbered on from Ip.
        ActorNr2 = 125,
        Age = 126,
        AwaitActionTime = 127,
        AwaitTime = 128,
        BankerNr = 129,
        BombStep = 130,
        BombStep2 = 131,
        CardList = 132,
        CardLists = 133,
        CardLists2 = 134,
        CardLists3 = 135,
        CenterId = 136,
        FirstSitUpIndex = 137,
        FlipCards = 138,
        Gold = 139,
        IsSelfDraw = 140,
        ItemList = 141,
        KeyHoldingCards = 142,
        LastCardCount = 143,
        LastCardCount2 = 144,
        LastPutPlayer = 145,
        Lottery = 146,
        MEMBER = 147,
        MapName = 148,
        NearGangGroup = 149,
        NearGroup = 150,
        PlayerSeat = 151,
        PlayersCardActorNr = 152,
        PlayersCardType = 153,
        PlayersScore = 154,
        RewardMoney = 155,
        RoomKey = 156,
        /// <summary>
        /// Sum holds the highest assigned key. A value above 255 would not compile for a byte enum.
        /// </summary>
        Sum = 157,
    }
}
