using System;
using System.Collections;
using ALMETRA.Operations;

namespace com.spring.paohuzi.domain
{
	/// <summary>
	/// One task (quest) as the server describes it, keyed by QuestCode; listeners redraw on
	/// broadcast().
	/// </summary>
	public class TaskData : DataBase
	{
		public int id;
		public int type;
		public string datail;
		public int rewardGold;
		public int rewardDiamond;
		public int rewarDticket;
		/// <summary>The amount the task asks for.</summary>
		public int para1;
		/// <summary>What is left to do; 0 when done.</summary>
		public int questValue;
		public bool isComplete;
		public bool isReward;

		/// <summary>
		/// Sets the fields present in table and leaves the others as they are.
		/// </summary>
		public void parse(Hashtable table)
		{
			id = toInt(table, QuestCode.QuestId, id);
			type = toInt(table, QuestCode.QuestType, type);
			if (table.ContainsKey((byte)QuestCode.Datail)) datail = Convert.ToString(table[(byte)QuestCode.Datail]);
			rewardGold = toInt(table, QuestCode.RewardGold, rewardGold);
			rewardDiamond = toInt(table, QuestCode.RewardDiamond, rewardDiamond);
			rewarDticket = toInt(table, QuestCode.RewardCoupon, rewarDticket);
			para1 = toInt(table, QuestCode.Para1, para1);
			questValue = toInt(table, QuestCode.QuestValue, questValue);
			if (table.ContainsKey((byte)QuestCode.IsComplete)) isComplete = Convert.ToBoolean(table[(byte)QuestCode.IsComplete]);
			if (table.ContainsKey((byte)QuestCode.IsReward)) isReward = Convert.ToBoolean(table[(byte)QuestCode.IsReward]);
		}

		static int toInt(Hashtable table, QuestCode code, int old)
		{
			return table.ContainsKey((byte)code) ? Convert.ToInt32(table[(byte)code]) : old;
		}
	}
}
