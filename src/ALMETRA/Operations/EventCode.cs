namespace ALMETRA.Operations
{
    /// <summary>
    /// 定义事件代码。  
    /// </summary>
    public enum EventCode :byte
    {
        /// <summary>
        /// 无代码。
        /// </summary>
        NoCodeSet = 0,

        /// <summary>
        /// 玩家加入。
        /// </summary>
        Join = 1,

        /// <summary>
        /// 玩家离开。
        /// </summary>
        Leave = 2,

        /// <summary>
        /// 属性改变。
        /// </summary>
        PropertiesChanged = 3,

        /// <summary>
        /// 操作结果。
        /// </summary>
        Response = 4,

        /// <summary>
        /// 消息。
        /// </summary>
        Message = 5,

        /// <summary>
        /// Explicit numbering ends at UserBan = 9. Every member after it takes the previous value
        /// plus one.
        /// </summary>
        GameAllInfoEvent=6,

        QuestChanged=7,

        Chat = 8,

        UserBan = 9,

        /// <summary>
        /// This member is implicitly 10. Inserting, removing or reordering any member from here
        /// down renumbers every later event, and the server's numbers would no longer match.
        /// </summary>
        GetNotices,

        UserList,
        /// <summary>
        /// Implicitly 12.
        /// </summary>
        NoticeList,

        /// <summary>
        /// 发牌
        /// </summary>
        DealCard,
        /// <summary>
        /// 显示最后一张牌
        /// </summary>
        ShowLastCard,
        /// <summary>
        /// 游戏行为
        /// </summary>
        ShowGameAction,

        /// <summary>
        /// Implicitly 16.
        /// </summary>
        ShowOpCard,

        /// <summary>
        /// 发送出牌等待时间
        /// </summary>
        SendWaitTime,
        /// <summary>
        /// 结算
        /// </summary>
        SettleAccount,
        /// <summary>
        /// 重连 
        /// </summary>
        Reconnect,
        /// <summary>
        /// 魅力表情
        /// </summary>
        InteractGlamour,
        /// <summary>
        /// Implicitly 21.
        /// </summary>
        UseAIStatus,

        /// <summary>
        /// 压表情
        /// </summary>
        BetFace,
        /// <summary>
        /// 确定操作
        /// </summary>
        ConfirmAction,
        /// <summary>
        /// 猜大小
        /// </summary>
        GuessBigSmall,
        /// <summary>
        /// 转账
        /// </summary>
        TransferMoney,
        /// <summary>
        /// 图片和玩家id
        /// </summary>
        ShowTimeActors,
        /// <summary>
        /// 报名
        /// </summary>
        Signup,
        /// <summary>
        /// 退赛
        /// </summary>
        BowOut,
        /// <summary>
        /// 淘汰
        /// </summary>
        Eliminate,
        /// <summary>
        /// 游戏结束的分数
        /// </summary>
        GameOverScore,
        /// <summary>
        /// 小组晋级失败
        /// </summary>
        GroupFial,
        /// <summary>
        /// 比赛取消
        /// </summary>
        MatchCancel,
        /// <summary>
        /// 比赛信息
        /// </summary>
        MatchInfo,
        /// <summary>
        /// 淘汰时下发数据
        /// </summary>
        MatchInfoData,
        /// <summary>
        /// 退赛导致比赛结束
        /// </summary>
        MatchOverByBowOut,
        /// <summary>
        /// 比赛结束
        /// </summary>
        MatchOver,
        /// <summary>
        /// 惩罚时间
        /// </summary>
        PunishTime,
        /// <summary>
        /// 排名改变
        /// </summary>
        RankChange,
        /// <summary>
        /// 晋级
        /// </summary>
        RiseInRank,
        /// <summary>
        /// 重连 比赛时
        /// </summary>
        ReconnectionMatch,
        /// <summary>
        /// 破产的时候
        /// </summary>
        BrokeHelp,

        /// <summary>
        /// Implicitly 42, the highest event code. The byte type allows values up to 255.
        /// </summary>
        Listen
        
    }
}
