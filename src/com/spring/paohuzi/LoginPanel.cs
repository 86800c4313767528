/*
 * Drives the login screen: when shown it restores saved credentials, then logs in by account or by
 * device id through the inherited HTTP helpers. Those helpers answer through doLogin or doError,
 * and doLogin logs into the socket client or connects to the address in ipInput. loginCallback
 * takes the socket client's answer and opens the room, player-creation or lobby panel. Listeners
 * are added in OnEnable and removed in OnDisable, so callbacks only reach this panel while it is
 * active. Start registers PhotonClient.update on a repeating interval of 200 and requests version
 * information before any login.
 */
using ALMETRA;
using ALMETRA.Operations;
using SimpleJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.spring.paohuzi.domain;
using com.spring.paohuzi.socket;
using garnotix.units;


namespace com.spring.paohuzi {
    public class LoginPanel :AccountHttp
    {
        /// <summary>
        /// loginBefore and loginLater are the two states of the cover: Logout and goCover show
        /// loginBefore, and a successful login shows loginLater. waitPanel is shown while a request
        /// runs and hidden on each outcome.
        /// </summary>
        public GameObject loginBefore, loginLater,waitPanel,shopPanel;
        public UIInput userName, passWord;
        public UILabel nickNameLabel, moneyLabel,loginTypeLabel, noticesLabel;
        public UITexture headTexture;
        public UIToggle passWordToggle;
        /// <summary>
        /// Hold the credentials between sending a request and doLogin, which persists them.
        /// </summary>
        private string userNameStr,passWordStr;
        private bool isSavePassWord;

        /// <summary>
        /// Loaded once from DataXml on the first enable; UpPlayerData reads only key 0.
        /// </summary>
        public Dictionary<int, string> loginTypeDict;
        Game game;
        public GameObject createPlayerPanel, GameLobbyPanel, RoomPanel;

        string appUrl;
        public UIInput ipInput;
        /* **********************************登出**************************************************** */
        public void Logout() {
            // Hides the lobby and returns this panel to its pre-login state.
            GameLobbyPanel.SetActive(false);
            gameObject.SetActive(true);
            loginBefore.SetActive(true);
            loginLater.SetActive(false);
        }
        /* **********************************事件及初始化**************************************************** */
        void OnEnable() {

            // game is cached on the first enable, so later enables skip reloading the login-type
            // table.
            if (game == null) {
                game = Game.game;
                game.LoginPanel = gameObject;
                loginTypeDict = DataXml.LoginTypeDict();
            }

            //背景音乐
            string music = "Audio/Music/cover_1";
            // Skips restarting the track when it is already the current music.
            if (MyTools.curMusicName != music) {
                MyTools.PlayMusic(music, true);
            }

            //游戏数据更新监听
            game.myPlayer.addListener(UpPlayerData);
            PhotonClient.addOpListener(OperationCode.Login, loginCallback);
            PhotonClient.addEvtListener(EventCode.Reconnect, EventReconnect);

            isSavePassWord = SaveManager.getIsSavePassWord();
            passWordToggle.value = isSavePassWord;
            userNameStr = SaveManager.GetUserName(); 
            userName.value = userNameStr;
            // The password field is filled only when the save flag was stored; otherwise it keeps
            // whatever it held.
            if (isSavePassWord) {
                passWordStr = SaveManager.GetPassWord();
                passWord.value = passWordStr;
            }

            //更新玩家数据
            UpPlayerData();





        }

        void OnDisable() {
            game.myPlayer.removeListener(UpPlayerData);
            PhotonClient.removeOpListener(OperationCode.Login, loginCallback);
            PhotonClient.removeEvtListener(EventCode.Reconnect, EventReconnect);
        }






        void Start() {

            // Windows players get a fixed 1024x682 window, the same size as LoginScale's default
            // design size.
            if (Application.platform == RuntimePlatform.WindowsPlayer) {
                Screen.SetResolution(1024, 682, false);
            }
            // Automatic connection is turned off; doLogin opens the connection itself when it is
            // not connected.
            PhotonClient.isNeedConnect = false;
            GlobalManager.setInterval(PhotonClient.update, 200, 0);
            ipInput.label.text = "s1.game-server.example:7200";
            // The answer arrives in doVersion.
            getVersionInformation(4, doVersion);

        }

        //登陆账号
        void loginOnSubmit() {

            // Both login handlers do nothing when game.registerBtn returns false.
            if (game.registerBtn()) {
                waitPanel.SetActive(true);
                userNameStr = userName.value;
                passWordStr = passWord.value;
                loginSping(userNameStr, passWordStr, doLogin, doError);
            }
        }
        //从游客登陆
        void loginGuest() {

            if (game.registerBtn()) {
                // An empty user name logs in by device id: the id without dashes goes to
                // checkAccount, whose answer doCheck uses. Otherwise both fields must be 6 to 18
                // long by Game.TrueLength; a name of 5 shows message 4, and a name of 19 shows
                // message 5.
                if (String.IsNullOrEmpty(userName.value)) {
                    waitPanel.SetActive(true);
                    userNameStr = SystemInfo.deviceUniqueIdentifier;
                    userNameStr = userNameStr.Replace("-", string.Empty);
                    checkAccount(userNameStr, doCheck);

                } else if (Game.TrueLength(userName.value) < 6) {
                    game.commonPrompt(game.messageDict[4], "goLogin", gameObject);
                    waitPanel.SetActive(false);
                } else if (Game.TrueLength(userName.value) > 18) {
                    game.commonPrompt(game.messageDict[5], "goLogin", gameObject);
                    waitPanel.SetActive(false);
                } else if (Game.TrueLength(passWord.value) < 6) {
                    game.commonPrompt(game.messageDict[6], "goLogin", gameObject);
                    waitPanel.SetActive(false);
                } else if (Game.TrueLength(passWord.value) > 18) {
                    game.commonPrompt(game.messageDict[7], "goLogin", gameObject);
                    waitPanel.SetActive(false);
                } else {

                    waitPanel.SetActive(true);
                    userNameStr = userName.value;
                    passWordStr = passWord.value;
                    loginSping(userNameStr, passWordStr, doLogin, doError);
                }

            }

        }
        //去登陆
        void goLogin() {

            loginBefore.SetActive(false);
            loginLater.SetActive(true);
        }
        //封面
        public void goCover() {
            // Hides every sibling under the same parent, this object included, then reactivates
            // this panel on its pre-login view.
            for (var i = 0; i < transform.parent.childCount; i++) {
                Transform child = transform.parent.GetChild(i);
                child.gameObject.SetActive(false);
            }
            gameObject.SetActive(true);
            loginBefore.SetActive(true);
            loginLater.SetActive(false);
            waitPanel.SetActive(false);
        }

        /// <summary>
        /// Expects [version, download url, mandatory code], with both codes as integer strings;
        /// Int32.Parse throws on other text, and a null list does nothing. Version 7 with mandatory
        /// code 6 gives the optional prompt; version 8 with mandatory code 7 gives the prompt whose
        /// second action is exit.
        /// </summary>
        void doVersion(ArrayList arrayList) {
            if (arrayList != null) {
                string version = (string)arrayList[0];
                int versionCode = Int32.Parse(version);
                appUrl = (string)arrayList[1];
                string mustStr = (string)arrayList[2];
                int mustCode = Int32.Parse(mustStr);
                Debug.Log("appUrl=" + appUrl);

                Debug.Log("versionCode=" + version);

                if (6 < versionCode) {

                    if (6 >= mustCode) {
                        game.choosePrompt("发现新版本请更新。", "downApp", "", gameObject);
                    } else {
                        game.choosePrompt("发现新版本，此次更新为强制更新。", "downApp", "exit", gameObject);

                    }
                }
            }

        }
        /// <summary>
        /// Quits right after handing the URL to the system.
        /// </summary>
        void downApp() {
            Application.OpenURL(appUrl);
            exit();
        }



        void doCheck(bool isCheck) {
            userNameStr = SystemInfo.deviceUniqueIdentifier;
            userNameStr = userNameStr.Replace("-", string.Empty);
            // The password is the device id from index 25 on, so the id needs at least 25
            // characters; a 32-character id gives its last 7. isCheck true registers the account,
            // and false logs in.
            passWordStr = userNameStr.Substring(25);
            if (isCheck) {
                regist(userNameStr, passWordStr, "", doLogin, doError);

            } else {
                loginSping(userNameStr, passWordStr, doLogin, doError);
            }
            userNameStr = string.Empty;
            passWordStr = string.Empty;
        }


        /// <summary>
        /// Code 0 is ignored. -100 shows a connection failure with no follow-up action, and any
        /// other code shows its ErrorCode description with goLogin as the follow-up.
        /// </summary>
        void doError(int code, JsonObject obj) {
            if (code != 0) {
                waitPanel.SetActive(false);
                if (code == -100) {
                    game.commonPrompt("无法连接到服务器", string.Empty, null);
                } else {
                    game.commonPrompt(((ErrorCode)code).GetEnumDescription(), "goLogin", gameObject);
                }
            }
        }
        /// <summary>
        /// The save flag is persisted from the toggle first, so the password saved next is empty
        /// unless the toggle is on. A connected client sends the token at once; otherwise the token
        /// is stored on UserClient and a connection to the ipInput address is opened.
        /// </summary>
        void doLogin(string token) {
            isCheckedPassWord();
            SaveManager.SaveUserName(userNameStr);
            SaveManager.SavePassWord(isSavePassWord ? passWordStr : string.Empty);
            if (PhotonClient.isConnected) {
                UserClient.login(token);
            } else {
                string ip = ipInput.label.text;
                Debug.Log("ip=" + ip);
                UserClient.token = token;
                PhotonClient.connect(ip, "Plate");
            }
        }

        //保存密码
        void isCheckedPassWord() {
            isSavePassWord = passWordToggle.value;
            SaveManager.SaveIsSavePassWord(isSavePassWord ? 1 : 0);
        }



        //登陆服务器回调
        void loginCallback(int code, PhotonData data) {
            // Code 0 is success. broadcast notifies the myPlayer listeners, UpPlayerData among
            // them. RewardMoney and MEMBER are comma lists, so "100,200" becomes ["100","200"].
            if (code == 0) {
                //玩家数据
                game.myPlayer.parse(data);
                game.myPlayer.broadcast();
                string rewardStr = data.getString(ParameterCode.RewardMoney);
                game.rewardMoney = rewardStr.Split(new Char[] { ',' });

                string vipStr = data.getString(ParameterCode.MEMBER);
                game.vipMoney = vipStr.Split(new Char[] { ',' });
                LogManager.debug(game.vipMoney);

                //补单
                string bill = PlayerPrefs.GetString(SaveManager.KEY_BILL, "");
                string billid = PlayerPrefs.GetString(SaveManager.KEY_BILLID, "");
                if (bill.Length > 0) {
                    byte[] billB = System.Convert.FromBase64String(bill);
                    UserClient.verifyReceipt(billid, billB);
                }

                //判断是否掉线进来
                if (game.myPlayer.RoomId != null && game.myPlayer.RoomId.Length > 0) {
                    //掉线进入
                    game.isReconnect = true;
                    gameObject.SetActive(false);
                    waitPanel.SetActive(false);
                    RoomPanel.SetActive(true);
                    GameClient.GetQuest();
                    UserClient.GetShop();
                    UserClient.GetItems();
                } else {
                    //判断必须先创建玩家
                    if (game.myPlayer.NickName.Length == 0 || game.myPlayer.NickName.StartsWith("NULL")) {
                        gameObject.SetActive(false);
                        createPlayerPanel.SetActive(true);
                        waitPanel.SetActive(false);
                    } else {
                        gameObject.SetActive(false);
                        GameLobbyPanel.SetActive(true);
                        waitPanel.SetActive(false);
                        GameClient.GetReward(0);
                        GameClient.GetQuest();
                        UserClient.GetShop();
                        UserClient.GetItems();
                    }
                }


                // Whatever branch ran, the cover is left on the logged-in view for when this panel
                // is shown again.
                loginBefore.SetActive(false);
                loginLater.SetActive(true);

            } else {
                waitPanel.SetActive(false);

                // ShouldUpdate forces the download prompt; any other code shows its ReturnCode
                // description with goLogin as the follow-up.
                if (code == (int)ReturnCode.ShouldUpdate) {
                    game.choosePrompt("发现新版本，此次更新为强制更新", "downApp", "exit", gameObject);
                } else {
                    game.commonPrompt(((ReturnCode)code).GetEnumDescription(), "goLogin", gameObject);
                }
            }
        }

        /* **********************************刷新界面数据**************************************************** */
        void UpPlayerData() {
            nickNameLabel.text = game.myPlayer.NickName + "";
            moneyLabel.text = game.myPlayer.Gold + "";
            // The label always shows the entry for key 0.
            loginTypeLabel.text = loginTypeDict[0];
            // The texture comes from Resources by avatar name; when no such resource exists, the
            // cast yields null.
            headTexture.mainTexture = Resources.Load("Textures/head/" + game.myPlayer.Avatar) as Texture;

        }

        void exit() {
            Application.Quit();
        }

        /// <summary>
        /// Server-pushed reconnect goes straight to the room and requests no quests, shop or items.
        /// </summary>
        void EventReconnect(PhotonData data) {
            game.isReconnect = true;
            gameObject.SetActive(false);
            waitPanel.SetActive(false);
            RoomPanel.SetActive(true);
        }
        void goGameRoom() {
            // At least 300 gold is needed; 299 shows message 31, with goShop as the action.
            if (game.myPlayer.Gold >= 300) {
                gameObject.SetActive(false);
                RoomPanel.SetActive(true);

            } else {
                game.choosePrompt(game.messageDict[31], "goShop", "", gameObject);
            }
        }

        void goCalnoRen() {
            Application.OpenURL("http://www.paohuzi-game.example");
        }

        public void reviseNewPassWord(string na, string pw) {
            // Turning the toggle on first makes isCheckedPassWord store the save flag as 1, so the
            // new password is kept.
            passWordToggle.value = true;
            userNameStr = na;
            userName.value = userNameStr;
            passWordStr = pw;
            passWord.value = passWordStr;
            isCheckedPassWord();
            SaveManager.SaveUserName(userNameStr);
            SaveManager.SavePassWord(passWordStr);
        }
        /* **********************************帐户点击**************************************************** */
        public void goShop() {
            shopPanel.SetActive(true);
        }
        void coming() {
            // Shows message 12 and attaches no follow-up action.
            game.commonPrompt(game.messageDict[12], "", null);
        }

    }
}
