/*
 * Fills the login reward panel each time it is enabled: an explanation built from the first,
 * second and last entries of game.rewardMoney, an extra VIP line, and one RewardItem per grid
 * child.
 */
using UnityEngine;
using com.spring.paohuzi;
using com.spring.paohuzi.socket;
using ALMETRA;
using com.spring.paohuzi.domain;

namespace com.spring.paohuzi
{
    public class loginRewardPrefab : MonoBehaviour
    {

        public UILabel labelVip;
        public UILabel labelExplain;
        public Transform grid;
        private string loginRewardExplain;
        private Game game;

        void Awake()
        {
            game = Game.game;
        }

        void OnEnable()
        {
            loginRewardExplain = "[000000]连续登录1天奖励[-][ffff00]" + game.rewardMoney[0] + "[-][000000],2天[-][ffff00]" + game.rewardMoney[1] + "[-][000000]……每天最多奖励[-][ffff00]" + game.rewardMoney[game.rewardMoney.Length - 1] + "[-][000000]。[-]";
            labelExplain.text = loginRewardExplain;

            if (game.myPlayer.VIP > 0)
            {
                // vipMoney is indexed from VIP 1, so VIP 1 reads vipMoney[0].
                labelVip.text = "[000000]VIP" + game.myPlayer.VIP + "额外奖励[-][ffff00]" + game.vipMoney[game.myPlayer.VIP - 1] + "[-][000000]。[-]";
            }
            else
            {
                labelVip.text = string.Empty;
            }

            // Each child needs a RewardItem, and rewardMoney needs at least as many entries as the
            // grid has children.
            for (int i = 0; i < grid.childCount; i++)
            {
                Transform child = grid.GetChild(i);
                RewardItem item = child.GetComponent<RewardItem>();
                item.setInit(game.rewardMoney[i], i, game.loginDay);
            }
            // Cleared after use, so later openings pass -1 as the login day.
            game.loginDay = -1;
        }
    }
}
