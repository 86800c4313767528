namespace ALMETRA.Operations
{
    /// <summary>
    /// 任务进度参数
    /// </summary>
    public enum QuestCode : byte
    {
        /// <summary>
        /// Numbering starts at 0, so QuestId here is a different key from ParameterCode.QuestId,
        /// which is 52.
        /// </summary>
        QuestId = 0,
        QuestType = 1, //任务类型
        Datail=2, //任务描述
        RewardGold=3, //奖励金币
        RewardDiamond = 4, //奖励钻石
        Para1 = 5,  //参数1
        Para2 = 6, //参数2
        QuestValue = 7,//值
        IsComplete = 8,  //是否完成
        IsReward = 9,//是否领取奖励        
        RewardCoupon = 10//奖励卡券
    };
}
