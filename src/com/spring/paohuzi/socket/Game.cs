using System.Collections;
using System.Collections.Generic;
using ALMETRA.Operations;
using com.spring.paohuzi.domain;
using garnotix.units;
using UnityEngine;

namespace com.spring.paohuzi.socket
{
    /// <summary>
    /// The shared game state (Game.game, made on first use): the player, shop, items, tasks and
    /// login reward, kept current from the server's replies, plus the prompts every panel shows.
    /// Its listeners are added when it is made, so before those of the panel that first asks for it.
    /// </summary>
    public class Game
    {
        static Game instance;

        public static Game game
        {
            get
            {
                if (instance == null)
                {
                    instance = new Game();
                }
                return instance;
            }
        }

        public PlayerData myPlayer;
        public Dictionary<int, string> messageDict;
        /// <summary>Login reward per day and VIP bonus per level, from the Login reply.</summary>
        public string[] rewardMoney, vipMoney;
        /// <summary>Day index (0-6) of a pending login reward, -1 when none.</summary>
        public int loginDay;
        /// <summary>Frames RoomPanelOL holds the settlement back.</summary>
        public int delayTime;
        public bool isReconnect, isLogout, isCardSort;
        public CardPrefab selectedCardPre;
        /// <summary>The screen's scale against the 1024x682 design.</summary>
        public float scaleScene;
        public Dictionary<int, GoodsData> shopPropDict = new Dictionary<int, GoodsData>();
        /// <summary>Owned items: shop id to count.</summary>
        public Dictionary<int, int> myPropDict = new Dictionary<int, int>();
        public Dictionary<int, TaskData> taskDict = new Dictionary<int, TaskData>();
        public GameObject LoginPanel;

        float lastBtnTime = float.NegativeInfinity;

        Game()
        {
            messageDict = DataXml.messageDict();
            myPlayer = new PlayerData();
            loginDay = -1;
            scaleScene = Mathf.Min(Screen.width / 1024f, Screen.height / 682f);
            PhotonClient.addOpListener(OperationCode.GetShop, OpGetShop);
            PhotonClient.addOpListener(OperationCode.GetItems, OpGetItems);
            PhotonClient.addOpListener(OperationCode.GetQuest, OpGetQuest);
            PhotonClient.addOpListener(OperationCode.GetReward, OpGetReward);
            PhotonClient.addOpListener(OperationCode.SetUser, OpPlayerChanged);
            PhotonClient.addOpListener(OperationCode.BuyShop, OpPlayerChanged);
            PhotonClient.addEvtListener(EventCode.QuestChanged, EventQuestChanged);
        }

        /// <summary>False for a second press within a second of game time.</summary>
        public bool registerBtn()
        {
            if (Mathf.Abs(Time.time - lastBtnTime) < 1f)
            {
                return false;
            }
            lastBtnTime = Time.time;
            return true;
        }

        /// <summary>Length with every character above 127 counted twice.</summary>
        public static int TrueLength(string str)
        {
            int len = 0;
            foreach (char c in str)
            {
                len += c > 127 ? 2 : 1;
            }
            return len;
        }

        public void checkedCard(CardPrefab card)
        {
            selectedCardPre = card;
        }

        /// <summary>A prompt with an ok button that calls okMethod on target.</summary>
        public void commonPrompt(string text, string okMethod = "", GameObject target = null)
        {
            showPrompt(text, okMethod, string.Empty, target, false);
        }

        /// <summary>A prompt with ok and cancel buttons calling okMethod or cancelMethod on target.</summary>
        public void choosePrompt(string text, string okMethod, string cancelMethod, GameObject target)
        {
            showPrompt(text, okMethod, cancelMethod, target, true);
        }

        void showPrompt(string text, string okMethod, string cancelMethod, GameObject target, bool isChoose)
        {
            LogManager.info("prompt", text);
            GameObject prefab = Resources.Load("Prefabs/promptPanel") as GameObject;
            if (prefab == null)
            {
                return;
            }
            GameObject prompt = UnityEngine.Object.Instantiate(prefab);
            prompt.name = "promptPanel";
            if (LoginPanel)
            {
                prompt.transform.parent = LoginPanel.transform.parent;
            }
            prompt.transform.localPosition = Vector3.zero;
            prompt.transform.localScale = Vector3.one;
            prompt.GetComponent<PromptPanel>().setInit(text, okMethod, cancelMethod, target, isChoose);
        }

        void OpGetShop(int code, PhotonData data)
        {
            if (code != 0 || !data.has(ParameterCode.ShopProperties))
            {
                return;
            }
            foreach (Hashtable table in data.getList(ParameterCode.ShopProperties))
            {
                PhotonData item = PhotonData.get(table);
                GoodsData goods = new GoodsData();
                goods.id = item.getInt(ParameterCode.ShopId);
                goods.price = item.getInt(ParameterCode.Price);
                goods.functionText = item.getString(ParameterCode.Description);
                goods.priceText = goods.price + "金币";
                shopPropDict[goods.id] = goods;
            }
        }

        void OpGetItems(int code, PhotonData data)
        {
            if (code != 0 || !data.has(ParameterCode.UserItemProperties))
            {
                return;
            }
            myPropDict.Clear();
            foreach (Hashtable table in data.getList(ParameterCode.UserItemProperties))
            {
                PhotonData item = PhotonData.get(table);
                myPropDict[item.getInt(ParameterCode.ShopId)] = item.getInt(ParameterCode.Count);
            }
        }

        void OpGetQuest(int code, PhotonData data)
        {
            if (code == 0)
            {
                updateTasks(data);
            }
        }

        void EventQuestChanged(PhotonData data)
        {
            updateTasks(data);
        }

        /// <summary>Properties: quest id to a Hashtable keyed by QuestCode; one TaskData per id, updated in place.</summary>
        void updateTasks(PhotonData data)
        {
            if (!data.has(ParameterCode.Properties))
            {
                return;
            }
            foreach (DictionaryEntry entry in data.getEnum<Hashtable>(ParameterCode.Properties))
            {
                int id = System.Convert.ToInt32(entry.Key);
                TaskData task;
                if (!taskDict.TryGetValue(id, out task))
                {
                    task = new TaskData();
                    task.id = id;
                    taskDict[id] = task;
                }
                task.parse((Hashtable)entry.Value);
                task.broadcast();
            }
        }

        /// <summary>Type 0 is the daily login reward (type 1, the room's chest, is RoomTask's).</summary>
        void OpGetReward(int code, PhotonData data)
        {
            if (code != 0 || data.getByte(ParameterCode.Type) != 0)
            {
                return;
            }
            loginDay = data.has(ParameterCode.Count) ? data.getInt(ParameterCode.Count) : -1;
            if (data.has(ParameterCode.Money))
            {
                myPlayer.Gold = data.getLong(ParameterCode.Money);
            }
            myPlayer.broadcast();
        }

        /// <summary>SetUser and BuyShop replies carry the player's changed figures.</summary>
        void OpPlayerChanged(int code, PhotonData data)
        {
            if (code == 0)
            {
                myPlayer.parse(data);
                myPlayer.broadcast();
            }
        }
    }
}
