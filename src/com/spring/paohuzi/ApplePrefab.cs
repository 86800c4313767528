/*
 * One betting slot: setInit fills the labels and derives a key from the slot id. Each abetButton
 * call adds one bet unit, shows the count times 100 and reports the key and count to the
 * GoodLuckPanel. Clear resets the count and label without telling the panel.
 */
using UnityEngine;

namespace com.spring.paohuzi
{
    public class ApplePrefab : MonoBehaviour
    {

        int key;

        public UILabel addsLabel;

        public UILabel abetLabel;

        public UILabel FaceLabel;

        int betCount = 0; //押注数量

        GoodLuckPanel goodLuckPanel;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="id">水果ID,从左往右,上至下顺序,0-8 奔驰宝马为0</param>
        /// <param name="faceStr">水果名字</param>
        /// <param name="oddsNumble">赔率</param>
        public void setInit(int id, string faceStr, string oddsNumble, GoodLuckPanel gl)
        {
            goodLuckPanel = gl;
            betCount = 0;
            // Maps the slot id to an odd key, so id 0 gives 1 and id 8 gives 17.
            key = id * 2 + 1;
            FaceLabel.text = faceStr;
            if (id < 4)
            {
                FaceLabel.color = Color.black;
            }
            addsLabel.text = oddsNumble;

            abetLabel.text = betCount.ToString();
        }



        void abetButton()
        {
            betCount++;
            // Caps the count at 99 units, so the label shows at most 9900.
            if (betCount > 99)
            {
                betCount = 99;
            }

            abetLabel.text = (betCount * 100).ToString();

            goodLuckPanel.AppleAbet((byte)key, betCount);
        }

        /// <summary>
        /// 清除押注
        /// </summary>
        public void Clear()
        {
            betCount = 0;
            abetLabel.text = (betCount * 100).ToString();
        }

    }
}
