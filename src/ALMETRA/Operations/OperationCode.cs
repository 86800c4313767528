namespace ALMETRA.Operations
{
    /// <summary>
    /// 表示不同请求消息的特征项。
    /// </summary>
    public enum OperationCode :byte
    {
        /// <summary>
        /// 加入一个房间。
        /// </summary>
        Join = 1,

        /// <summary>
        /// 离开一个房间。
        /// </summary>
        Leave = 2,

        /// <summary>
        /// 自定义事件消息。
        /// </summary>
        RaiseEvent = 3,

        /// <summary>
        /// 增改玩家属性。
        /// </summary>
        SetProperties = 4,

        /// <summary>
        /// 获取玩家属性。
        /// </summary>
        GetProperties = 5,

        /// <summary>
        /// 服务器心跳包。
        /// </summary>
        Ping = 6,

        /// <summary>
        /// 预留。
        /// </summary>
        FindAccount=7,
        /// <summary>
        /// 注册账户。
        /// </summary>
        Register = 8,

        /// <summary>
        /// 玩家登陆
        /// </summary>
        Login = 10,
        /// <summary>
        /// 退出
        /// </summary>
        LogOut=11,
        /// <summary>
        /// 取得玩家信息
        /// </summary>
        GetUser=12,

        /// <summary>
        /// 设置玩家信息
        /// </summary>
        SetUser=13,

        /// <summary>
        /// 入座位
        /// </summary>
        SitDown=14,

        /// <summary>
        /// 取得玩家任务
        /// </summary>
        GetQuest=15,

        /// <summary>
        /// 获取房间号
        /// </summary>
        GetRoomId=16,
        /// <summary>
        /// 获取商店
        /// </summary>
        GetShop = 17,
        /// <summary>
        /// 执行命令
        /// </summary>
        Command = 18,
        /// <summary>
        /// 领取登录/金币奖励 
        /// </summary>
        GetReward=19,
        //  预留。
        FindReward=20,
        /// <summary>
        /// 更改登陆邮箱
        /// </summary>
        ChangeEmail=21,
        /// <summary>
        /// 获取房间属性
        /// </summary>
        GetRoomProperties=22,
        /// <summary>
        /// 验证收据
        /// </summary>
        VerifyReceipt = 23,
        /// <summary>
        /// vip特性
        /// </summary>
        GetVipProperties = 24,

        /// <summary>
        /// 获取商品信息
        /// </summary>
        GetProduct = 25,
        /// <summary>
        /// 购买商品
        /// </summary>
        BuyShop = 26,
        /// <summary>
        /// 查询背包
        /// </summary>
        GetItems = 27,

        /// <summary>
        /// Values are explicit, so declaration order does not matter. Each number must still match
        /// the server's code for the same request.
        /// </summary>
        ShoppingLog = 28,

        ChargeLog = 29,
        FinishQuest = 30,
        GetCurrentGame = 31,
        GetConfig = 32,
        GetOnlineCount = 33,
        Grant = 34,

        GetAvatar=35,

        /// <summary>
        /// 创建订单 IOS
        /// </summary>
        CreateOrder=36,
        /// <summary>
        /// 通知后台已购买付款
        /// </summary>
        NotifyOrder=37,
        /// <summary>
        /// 请求消息
        /// </summary>
        GetNotices=38,
        /// <summary>
        /// 入座
        /// </summary>
        GetSeat=39,
        /// <summary>
        /// 魅力表情
        /// </summary>
        InteractGlamour=40,
        /// <summary>
        /// 发送意见反馈
        /// </summary>
        SendMail=41,
        /// <summary>
        /// 请求绑定用户
        /// </summary>
        BindUser=42,
        /// <summary>
        /// 请求魅力表信息
        /// </summary>
        GetGlamours=43,

        /// <summary>
        /// PutCard through CancelAction are 44 to 46. ConfirmActoin = 45 is unrelated to
        /// EventCode.ConfirmAction, which is 23, because operation and event codes are separate
        /// number spaces.
        /// </summary>
        PutCard=44,
        ConfirmActoin=45,
        CancelAction=46,

        CancelUseAI=47,
        
        /// <summary>
        /// 压表情
        /// </summary>
        BetFace=48,

        /// <summary>
        /// These share names with events 24 and 25 but not their numbers.
        /// </summary>
        GuessBigSmall=49,
        TransferMoney=50,
        /// <summary>
        /// 客户端关闭转盘
        /// </summary>
        CloseTrunTable=51,
        /// <summary>
        /// 每天只能登陆的抽取奖励
        /// </summary>
        GetLoginDrawReard=52,
        /// <summary>
        /// 报名
        /// </summary>
        Signup=53,

        /// <summary>
        /// Same name as EventCode.BowOut, which is 28.
        /// </summary>
        BowOut=54,

        GetMatchRewardForActor=56,
        GetMatchReward=57,
        GetMatchRewardByDate=58,

        GetMatchInfoByScheduleId=59,

        GetMatchInfoData=60,

        GetMatchDescipt=61,

        /// <summary>
        /// UserClient.GetNickName sends this with no parameters.
        /// </summary>
        GetNickName=62,
    }
}
