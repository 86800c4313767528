using UnityEngine;
using ALMETRA.Operations;
using com.spring.paohuzi.socket;

namespace com.spring.paohuzi
{
	/// <summary>
	/// Good-luck (fruit) machine: nine faces to bet on; the BetFace event lights the winning item,
	/// shows the win and clears the bets.
	/// </summary>
	public class GoodLuckPanel : MonoBehaviour {
		public ApplePrefab[] apples;
		// 从左往右, 上至下, 0 为奔驰宝马
		public string[] faceNames = { "奔驰宝马", "苹果", "橙子", "木瓜", "铃铛", "西瓜", "双星", "双七", "BAR" };
		public string[] oddsTexts = { "x100", "x5", "x10", "x15", "x20", "x20", "x30", "x40", "x50" };
		public AppleItem[] items;
		public UILabel winLabel;

		void OnEnable() {
			for (int i = 0; i < apples.Length; i++) {
				apples[i].setInit(i, faceNames[i], oddsTexts[i], this);
			}
			foreach (AppleItem item in items) {
				item.shade.SetActive(false);
			}
			winLabel.text = string.Empty;
			PhotonClient.addEvtListener(EventCode.BetFace, eventBetFace);
		}

		void OnDisable() {
			PhotonClient.removeEvtListener(EventCode.BetFace, eventBetFace);
		}

		/**
		 * 押注
		 */
		public void AppleAbet(byte key, int betCount) {
			PhotonClient.send(OperationCode.BetFace, ParameterCode.ItemId, key, ParameterCode.Count, betCount);
		}

		/**
		 * 开奖: 中奖项亮, 其余变暗
		 */
		void eventBetFace(PhotonData data) {
			int id = data.getInt(ParameterCode.ItemId);
			long money = data.getLong(ParameterCode.Money);
			foreach (AppleItem item in items) {
				item.shade.SetActive(item.id != id);
			}
			winLabel.text = money + string.Empty;
			foreach (ApplePrefab apple in apples) {
				apple.Clear();
			}
		}
	}
}
