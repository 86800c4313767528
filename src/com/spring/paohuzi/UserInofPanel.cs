/*
 * Shows the local player's profile (name, currencies, grade, VIP and Dan sprites, wins, losses,
 * win rate and avatar) and lets the user pick sex and language. On enable it copies sex and
 * language from the player, subscribes UpPlayerData to player changes and draws once; picks only
 * change the local copies. On disable it unsubscribes, and send pushes any value that differs from
 * the player's. Logout goes through a confirm prompt.
 */
using UnityEngine;
using com.spring.paohuzi.socket;
using com.spring.paohuzi.domain;

namespace com.spring.paohuzi
{
    public class UserInofPanel : MonoBehaviour
    {

        public UILabel nickNameLabel, moneyLabel, gradeLabel, diamondLabel, ticketLabel, charmLabel, winningLabel,WinLabel,LostLabel;

        public UITexture headTexture;

        public UISprite VipSprite;
        public UISprite DanSprite;

        public GameObject sexGameObject;

        
        Game game;
		PlayerData mPlayer;

        private int sex;
        //原返回国际化
        private int language;
        // 简体中文    按钮
        public GameObject Button0_0;
        // 简体中文    按钮
        public GameObject Button0_1;

        // 繁體中文    按钮
        public GameObject Button1_0;
        // 繁體中文     按钮
        public GameObject Button1_1;

        // 英文       按钮
        public GameObject Button2_0;
        // 英文     按钮
        public GameObject Button2_1;

        //男性
        public GameObject ButtonMan;

        //女性
        public GameObject ButtonWoman;

        #region UNITY DELEGATE

        void OnEnable()
        {

            // Game and player are fetched once and reused on later openings.
            if (game == null)
            {
                game = Game.game;
                mPlayer = game.myPlayer;
            }
            sex = mPlayer.Sex;
            language = mPlayer.language;
            // Registered here and removed in OnDisable so a hidden panel gets no updates; DataBase
            // refuses a second registration of the same delegate.
            game.myPlayer.addListener(UpPlayerData);
            UpPlayerData();

        }

        void OnDisable()
        {
            game.myPlayer.removeListener(UpPlayerData);

            //设置性别

            send();
        }

        void UpPlayerData()
        {

            // Button state follows the player's stored sex, not a pending pick.
            ButtonMan.SetActive(mPlayer.Sex == 0);
            ButtonWoman.SetActive(mPlayer.Sex == 1);
            //language  0 简体中文 1 繁体中文 2 英文

            if(language== 0)
            {
                // For the local language, the first button of its pair is shown only if neither
                // button of the pair is active, which keeps whichever one is already shown. The
                // other pairs are hidden, and a value outside 0–2 changes no language button.
                if (!Button0_0.activeSelf && !Button0_1.activeSelf)
                {
                    Button0_0.SetActive(true);
                }
                Button1_0.SetActive(false);
                Button1_1.SetActive(false);
                Button2_0.SetActive(false);
                Button2_1.SetActive(false);
            }

            if (language == 1)
            {
                if (!Button1_0.activeSelf && !Button1_1.activeSelf)
                {
                    Button1_0.SetActive(true);
                }
                Button0_0.SetActive(false);
                Button0_1.SetActive(false);
                Button2_0.SetActive(false);
                Button2_1.SetActive(false);
            }

            if (language == 2)
            {
                if (!Button2_0.activeSelf && !Button2_1.activeSelf)
                {
                    Button2_0.SetActive(true);
                }
                Button1_0.SetActive(false);
                Button1_1.SetActive(false);
                Button0_0.SetActive(false);
                Button0_1.SetActive(false);
            }

            nickNameLabel.text = mPlayer.NickName + string.Empty;
			moneyLabel.text = mPlayer.Gold + string.Empty;
			gradeLabel.text = mPlayer.Grade + string.Empty;
            diamondLabel.text = mPlayer.Diamond + string.Empty;
			charmLabel.text = mPlayer.Charm + string.Empty;
			ticketLabel.text = mPlayer.Coupon + string.Empty;

            VipSprite.spriteName = "vip_" + mPlayer.VIP;
            DanSprite.spriteName = "Dan_" + mPlayer.stageId;
            WinLabel.text = mPlayer.Win + string.Empty;
            LostLabel.text = mPlayer.Lost + string.Empty;

            // Integer percent, truncated: 3 wins and 1 loss give 300/4 = 75%, and 2 wins and 1
            // loss give 66%. With no games recorded the rate shows 0%.
            int winRate = 100;
            if(mPlayer.Win+mPlayer.Lost>0)
            {
                winRate =( mPlayer.Win * 100) / (mPlayer.Win + mPlayer.Lost);
            }
            if(mPlayer.Win==0&& mPlayer.Lost==0)
            {
                winRate = 0;
            }
            winningLabel.text = winRate + "%";

            // Resources.Load returns null for a missing asset, which leaves the texture empty.
            headTexture.mainTexture = Resources.Load("Textures/head/" + game.myPlayer.Avatar) as Texture;
        }

        

        //设置语言
        private void setButton(int id)
        {
            // Only the traditional-Chinese pair is toggled here; the other buttons are untouched.
            language = id;

            if (language == 1)
            {
                Button1_0.SetActive(true);
                Button1_1.SetActive(true);

            }
            else
            {
                Button1_0.SetActive(false);
                Button1_1.SetActive(false);
            }
        }

        void evenLogout()
        {
            // The prompt is given the method name Logout and this object.
            game.choosePrompt(game.messageDict[11], "Logout", string.Empty, gameObject);
        }

        void Logout()
        {

            // Hiding the panel first runs OnDisable, so pending sex or language changes are sent
            // before the login panel logs out and the client signs out.
            gameObject.SetActive(false);

            game.LoginPanel.GetComponent<LoginPanel>().Logout();

            UserClient.loginOut();
        }
        #endregion

        /// <summary>
        /// The choose and setSex methods only change the local copies; nothing is sent until the
        /// panel is disabled.
        /// </summary>
        private void chooseLanguage1()
        {
            language = 0;
        }

        private void chooseLanguage2()
        {
            language = 1;
        }

        private void chooseLanguage3()
        {
            language = 2;
        }

        private void setSex0()
        {
            sex = 0;
        }

        private void setSex1()
        {   
            sex = 1;
        }


        /// <summary>
        /// 设置人物信息
        /// </summary>
        public void send()
        {

            // sex and language start from the player's values on each opening, so only a change
            // is sent.
            if (sex != mPlayer.Sex)
            {
                UserClient.eidSex(sex);
            }


            if (language != mPlayer.language)
            {
                UserClient.eidLanguge(language);
            }
        }
    }

}
