namespace ALMETRA.Operations
{
    /// <summary>
    /// Result of a request, stored as short. Negative values are general failures, 0 is success,
    /// and positive values name a specific refusal. Members are declared out of numeric order
    /// (OperationDenied -3 comes before Fatal -2), which does not affect values because every value
    /// is explicit. Names shared with ErrorCode carry other numbers; for example, DuplicateUserName
    /// is 6 here and 1 there. Several codes describe close outcomes under different numbers:
    /// NotEnoughMoney 25 and GoldNotEnough 57, InvalidVerifyCode 19 and InvalidChecksum 40, and
    /// DuplicateCharge 48 and DuplicateOrderID 59. A check for one of a pair does not match the
    /// other. Description attributes hold the text shown to players, and OperationDenied and Ok
    /// have none.
    /// </summary>
    public enum ReturnCode:short
    {
        /// <summary>
        /// 未知错误。
        /// </summary>
        [System.ComponentModel.Description("发生未知错误")]
        UnknownError =  -1,

        /// <summary>
        /// 禁止操作。
        /// </summary> 
        OperationDenied=-3,

        /// <summary>
        /// 致命的错误。
        /// </summary>
        [System.ComponentModel.Description("致命的错误")]
        Fatal = -2,

        /// <summary>
        /// 无效的操作码。
        /// </summary>
        [System.ComponentModel.Description("无效的操作码")]
        InvalidOperationCode=-1,

        /// <summary>
        /// 操作成功。
        /// </summary> 
        Ok = 0,

        /// <summary>
        /// 该操作已禁用。
        /// </summary>  
        [System.ComponentModel.Description("操作已禁用")]
        OperationDisabled=1,

        /// <summary>
        /// 非法EvCode 
        /// </summary>
         [System.ComponentModel.Description("非法EvCode")]
        Invalid_EvCode = 2,

        /// <summary>
        /// 参数不合法。
        /// </summary>
        [System.ComponentModel.Description("无效的操作参数")]
        InvalidOperationParameter=3,

        /// <summary>
        /// 超时
        /// </summary>
         [System.ComponentModel.Description("超时")]
        TimeOut=4,

        /// <summary>
        /// 无效的游戏编号
        /// </summary>
        [System.ComponentModel.Description("无效的游戏编号")]
        InvalidGameId=5,
        /// <summary>
        ///  用户名已存在。
        /// </summary>
        [System.ComponentModel.Description("用户名已存在")]
        DuplicateUserName=6,

        /// <summary>
        /// 该邮箱已被绑定。
        /// </summary>
        [System.ComponentModel.Description("已存在与该电子邮件地址对应的用户名")]
        DuplicateEmail=7,

        /// <summary>
        /// 提供的密码无效。
        /// </summary>
        [System.ComponentModel.Description("提供的密码无效")]
        InvalidPassword =8,

        /// <summary>
        /// 提供的电子邮件地址无效。
        /// </summary>
        [System.ComponentModel.Description("提供的电子邮件地址无效")]
        InvalidEmail =9,

        /// <summary>
        /// 提供的密码问题的应答无效。
        /// </summary>
        [System.ComponentModel.Description("提供的密码取回答案无效")]
        InvalidAnswer = 10,

        /// <summary>
        /// 提供的任务编号无效。
        /// </summary>
        [System.ComponentModel.Description("提供的任务编号无效")]
        InvalidQuestion =11,

        /// <summary>
        /// 提供的用户名无效。
        /// </summary>
         [System.ComponentModel.Description("提供的用户名无效")]
        InvalidUserName = 12,

        /// <summary>
        /// 身份验证提供程序返回了错误。
        /// </summary>
         [System.ComponentModel.Description("身份验证提供程序返回了错误")]
         ProviderError = 13,

        /// <summary>
        /// 已取消用户创建请求。
        /// </summary>
        [System.ComponentModel.Description("已取消用户创建请求")]
        UserRejected = 14,

        /// <summary>
        /// 重复昵称。
        /// </summary>
        [System.ComponentModel.Description("提供的昵称无效")]
        InvalidNickName=15,

        /// <summary>
        /// 已经应用。
        /// </summary>
        [System.ComponentModel.Description("已应用")]
        Applied=16,

         /// <summary>
        /// 未应用。
        /// </summary>
         [System.ComponentModel.Description("未应用")]
        UnApply=17,

         /// <summary>
        /// 重复领取奖励。
        /// </summary>
        [System.ComponentModel.Description("奖励已领取")]
        DuplicateReward=18,

        /// <summary>
        /// 提供的校码码无效。
        /// </summary>
        [System.ComponentModel.Description("提供的校码码无效")]
        InvalidVerifyCode=19,

        /// <summary>
        /// 发送邮件失败
        /// </summary>
        [System.ComponentModel.Description("发送邮件失败")]
        SendEmailFail=20,

        /// <summary>
        /// 无效的票据
        /// </summary>
        [System.ComponentModel.Description("无效的票据")]
        InvalidReceipt = 21,

        /// <summary>
        /// 无效的产品
        /// </summary>
        [System.ComponentModel.Description("无效的产品")]
        InvalidProduct=22,
        /// <summary>
        /// 无效的应用程序标识。
        /// </summary>
         [System.ComponentModel.Description("无效的应用程序标识")]
        InvalidAppId=23,

        /// <summary>
        /// 无效的商品。
        /// </summary>
        [System.ComponentModel.Description("无效的商品")]
        InvalidShop=24,

        /// <summary>
        /// 游戏币不够购买。
        /// </summary>
        [System.ComponentModel.Description("游戏币不够")]
        NotEnoughMoney=25,

        /// <summary>
        /// 无效的数量。
        /// </summary>
        [System.ComponentModel.Description("无效的数量")]
        InvalidCount=26,
        /// <summary>
        /// 无效的VIP等级。
        /// </summary>
        [System.ComponentModel.Description("无效的VIP等级")]
        InvalidVipLevel=27,

        /// <summary>
        /// 重复的物品。
        /// </summary>
        [System.ComponentModel.Description("物品已存在")]
        DuplicateItem=28,
        /// <summary>
        /// 任务未完成
        /// </summary>
        [System.ComponentModel.Description("任务未完成")]
        UnfinishedQuest=29,
        /// <summary>
        /// 当前游戏未完成
        /// </summary>
        [System.ComponentModel.Description("已存在未完成的游戏")]
        DuplicateGame=30,

        /// <summary>
        /// 已经进入游戏房间
        /// </summary>
        [System.ComponentModel.Description("已进入游戏房间")]
        JoinedRoom=31,
        /// <summary>
        /// 重复登陆
        /// </summary>
        [System.ComponentModel.Description("重复登录")]
        DuplicateLogin=32,

        /// <summary>
        /// 玩家不在房间中
        /// </summary>
        [System.ComponentModel.Description("玩家不在房间中")]
        NoJoinRoom=33,

        /// <summary>
        /// 当前游戏为空
        /// </summary>
        [System.ComponentModel.Description("当前游戏为空")]
        NoGame=34,

        /// <summary>
        /// 当前游戏未完成
        /// </summary>
        [System.ComponentModel.Description("当前游戏未完成")]
        UnfinishedGame=35,

        /// <summary>
        /// 时间错误
        /// </summary>
        [System.ComponentModel.Description("报名时间错误")]
        TimeError=36,
        /// <summary>
        /// 无效的GM命令
        /// </summary>
        [System.ComponentModel.Description("无效的GM命令")]
        InvalidCommand=37,

        /// <summary>
        /// 无效的GM等级
        /// </summary>
        [System.ComponentModel.Description("GM等级不够")]
        InvalidGMLevel=38,

        /// <summary>
        /// 无效的手机号码
        /// </summary>
        [System.ComponentModel.Description("无效的手机号码")]
        InvalidMobile=39,

        /// <summary>
        /// 无效的验证码
        /// </summary>
        [System.ComponentModel.Description("无效的验证码")]
        InvalidChecksum=40,

        /// <summary>
        /// 帐号已被封禁
        /// </summary>
        [System.ComponentModel.Description("帐号已被封禁")]
        InvalidProhibitAccounts = 41,

        /// <summary>
        /// 已经报名参加比赛
        /// </summary>
        [System.ComponentModel.Description("已经报名参加比赛")]
        AlreadySingUp = 42,

        /// <summary>
        /// 超出领取奖励次数
        /// </summary>
        [System.ComponentModel.Description("超出领取奖励次数")]
        BeyondRewardCount =43,

         /// <summary>
        /// 未到领取奖励时间
        /// </summary>
        [System.ComponentModel.Description("未到领取奖励时间")]
        NotGetRewardTime=44,

        /// <summary>
        /// 没有场景编号。
        /// </summary>
        [System.ComponentModel.Description("没有场景编号")]
        NosceneId=45,
        /// <summary>
        /// 没有找到相关游戏列表。
        /// </summary>
        [System.ComponentModel.Description("没有找到相关游戏列表")]
        NoGameList=46,

      
        /// <summary>
        /// 比赛当中不可以聊天
        /// </summary>
        [System.ComponentModel.Description("比赛场不可以聊天")]
        ChatErrorInMatch=47,
        
        /// <summary>
        /// 有了OrderID重复充值
        /// </summary>
        [System.ComponentModel.Description("重复充值")]
        DuplicateCharge=48,
        
        /// <summary>
        /// 无效的订单.
        /// </summary>
        [System.ComponentModel.Description("无效的订单")]
        InvalidOrderID=49,
        
        /// <summary>
        /// 无效的签名.
        /// </summary>
        [System.ComponentModel.Description("无效的签名")]
        InvalidSign=50,
        /// <summary>
        /// 没有位置。
        /// </summary>
        [System.ComponentModel.Description("没有位置")]
        NoSeat=51,
        /// <summary>
        /// 加房间失败。
        /// </summary>
        [System.ComponentModel.Description("加房间失败")]
        JoinFail=52,
        /// <summary>
        /// 系统正在出牌。
        /// </summary>
        [System.ComponentModel.Description("系统正在出牌中")]
        IsPlaying = 53,
        /// <summary>
        /// 服务器即将进行维护
        /// </summary>
        [System.ComponentModel.Description("服务器即将进行维护")]
        ServerMentennace = 54,

        /// <summary>
        /// 失败
        /// </summary>
        [System.ComponentModel.Description("失败")]
         Fail = 55,
        /// <summary>
        /// 无效的道具
        /// </summary>
        [System.ComponentModel.Description("未知道具")]
        UnknownProp = 56,
        /// <summary>
        /// 金币不够
        /// </summary>
        [System.ComponentModel.Description("金币不够")]
        GoldNotEnough = 57,
        /// <summary>
        /// 太频繁
        /// </summary>
        [System.ComponentModel.Description("太频繁")]
        Often = 58,
        /// <summary>
        /// 订单号重复或者已经充值过
        /// </summary>
        [System.ComponentModel.Description("订单号重复或已充值")] 
        DuplicateOrderID=59,
        /// <summary>
        /// 卡牌不存在
        /// </summary>
        [System.ComponentModel.Description("卡牌不存在")]
        CardNotExist = 60,
        /// <summary>
        /// 不是庄家
        /// </summary>
        [System.ComponentModel.Description("不是庄家")]
        NotBanker = 61,
        /// <summary>
        /// 玩家未组牌
        /// </summary>
        [System.ComponentModel.Description("玩家未组牌")]
        NotGroupCard = 62,
        /// <summary>
        /// 不要打牌
        /// </summary>
        [System.ComponentModel.Description("不需要打牌")]
        NotNeedPutCard = 63,

        /// <summary>
        /// 不能打出
        /// </summary>
        [System.ComponentModel.Description("不能打出")]
        CanNotPut = 64,
       
        /// <summary>
        /// 没有找到游戏操作
        /// </summary>
        [System.ComponentModel.Description("没有找到游戏操作")]
        NotFindGameAction = 65,
        /// <summary>
        /// 没有找到牌组
        /// </summary>
        [System.ComponentModel.Description("没有找到牌组")]
        NotFindCardGroup= 66,
        /// <summary>
        /// 需要比
        /// </summary>
        [System.ComponentModel.Description("需要比")]
        NeedBi = 67,
        /// <summary>
        /// 比错误
        /// </summary>
        [System.ComponentModel.Description("比错误")]
        BiError = 68,
        /// <summary>
        /// 不需要比
        /// </summary>
        [System.ComponentModel.Description("不需要比")]
        NotNeedBi = 69,
        /// <summary>
        /// 不需要子比
        /// </summary>
        [System.ComponentModel.Description("不需要子比")]
        NotNeedSubBi = 70,
        /// <summary>
        /// 需要子比
        /// </summary>
        [System.ComponentModel.Description("需要子比")]
        NeedSubBi = 71,
        /// <summary>
        /// 子比错误
        /// </summary>
        [System.ComponentModel.Description("子比错误")]
        SubBiError = 72,

        /// <summary>
        /// 已经操作
        /// </summary>
        [System.ComponentModel.Description("已经操作了")]
        AlreadyGameAction = 73,
        /// <summary>
        /// 押注表情不存在
        /// </summary>
        [System.ComponentModel.Description("押注面值不存在")]
        BetFaceNotExist=74,

        /// <summary>
        /// 下注次数错误
        /// </summary>
        [System.ComponentModel.Description("押注次数错误")]
        BetCountError=75,

       
        /// <summary>
        /// 下注面值为0
        /// </summary>
        [System.ComponentModel.Description("押注面值数量不能为0")]
        BetFaceZero=76,

        /// <summary>
        /// 转盘游戏没开启
        /// </summary>
        [System.ComponentModel.Description("转盘游戏未开启")]
        TrunTableNoStart=77,

        /// <summary>
        /// 赢区金币不够
        /// </summary>
        [System.ComponentModel.Description("赢区金币不够")]
        NotEnoughWinMoney = 78,

        /// <summary>
        /// 可以抽奖次数为0
        /// </summary>
        [System.ComponentModel.Description("可抽奖次数为0")]
        DrawCountZero=79,
        /// <summary>
        /// 没有报名
        /// </summary>
        [System.ComponentModel.Description("没有报名")]
        NoSignup = 80,

        /// <summary>
        /// 退赛失败
        /// </summary>
        [System.ComponentModel.Description("不能退赛")]
        BowOutMatchError = 81,

        /// <summary>
        /// 报名失败
        /// </summary>
        [System.ComponentModel.Description("报名失败")]
        SingupFail = 82,
         
        /// <summary>
        /// 没有比赛
        /// </summary>
        [System.ComponentModel.Description("没有比赛")]
        NoMatch=83,
        /// <summary>
        /// 参赛劵不够
        /// </summary>
         [System.ComponentModel.Description("参赛劵不够")]
        NotEnoughCoupon=84,

        /// <summary>
        /// 没有紫钻比赛信息
        /// </summary>
         [System.ComponentModel.Description("没有紫钻比赛信息")]
        NoDiamonMatchInfo=85,
         /// <summary>
        /// 需要更新游戏
        /// </summary>
        [System.ComponentModel.Description("需要更新")]
        ShouldUpdate = 86,
         /// <summary>
        /// 找不到渠道号
        /// </summary>
        [System.ComponentModel.Description("渠道号不存在")]
        NoChannelNo = 87,
         /// <summary>
        /// 昵称已存在
        /// </summary>
         [System.ComponentModel.Description("昵称已存在")]
        NickNameExist = 88,
         /// <summary>
         /// 正在离开房间中 不允许操作
         /// </summary>
         [System.ComponentModel.Description("正在离开房间中")]
         LeaveRooming = 89,
    }
}
