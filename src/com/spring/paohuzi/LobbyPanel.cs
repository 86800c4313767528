/*
 * Builds and runs the lobby screen. On the first enabling it creates the table and app icon items
 * under their grids from Resources prefabs. On every enabling it subscribes to quest, reward and
 * message traffic, and it unsubscribes on disabling. showTasks adds task rows from
 * Game.game.taskDict when the lobby opens and when a GetQuest reply arrives; taskItems keeps one
 * row per task id, so a task never gets a second row. Entering the room needs 300 gold; below
 * that, a choice prompt can send the player to the shop through goShop.
 */
using System.Collections.Generic;
using UnityEngine;
using ALMETRA.Operations;
using com.spring.paohuzi.socket;
using com.spring.paohuzi.domain;

namespace com.spring.paohuzi
{
	/// <summary>
	/// Game lobby: tables to enter the room, app icons, the task list, the daily login reward and
	/// the system message banner. Server listeners live only while the lobby is shown.
	/// </summary>
	public class LobbyPanel : MonoBehaviour {
		public Transform tableGrid;
		public Transform appGrid;
		public Transform taskGrid;
		public GameObject RoomPanel;
		public GameObject shopPanel;
		public GameObject loginRewardPanel;
		public SystemMessage systemMessage;
		public int tableCount = 6;
		public int[] appIds = { 1, 2, 3 };
		/// <summary>
		/// Task rows by task id; its Count also gives the next row's vertical offset.
		/// </summary>
		private Dictionary<int, TaskItemPrefab> taskItems = new Dictionary<int, TaskItemPrefab>();
		/// <summary>
		/// Set from Game.game on the first OnEnable; the click and listener methods read it, so
		/// they rely on the lobby having been enabled once.
		/// </summary>
		private Game game;

		void OnEnable() {
			// Tables and app icons are made on the first opening only.
			if (game == null) {
				game = Game.game;
				for (int i = 0; i < tableCount; i++) {
					// Tables are spaced 300 units apart along x, e.g. item2 sits at x=600.
					GameObject item = addItem("Prefabs/TablePrefab", tableGrid, "item" + i, new Vector3(300 * i, 0, 0));
					// Every third table is full.
					item.GetComponent<TablePrefab>().setInit(i % 3 == 2, this);
				}
				for (int i = 0; i < appIds.Length; i++) {
					GameObject item = addItem("Prefabs/AppGamePrefab", appGrid, "item" + i, new Vector3(120 * i, 0, 0));
					item.GetComponent<AppGamePrefab>().Init(this, appIds[i]);
				}
			}
			// Game.game was read above, so Game's own listeners for these same operation codes
			// were registered before these.
			PhotonClient.addOpListener(OperationCode.GetQuest, opGetQuest);
			PhotonClient.addOpListener(OperationCode.GetReward, opGetReward);
			PhotonClient.addEvtListener(EventCode.Message, eventMessage);
			showTasks();
		}

		void OnDisable() {
			PhotonClient.removeOpListener(OperationCode.GetQuest, opGetQuest);
			PhotonClient.removeOpListener(OperationCode.GetReward, opGetReward);
			// Each removal must match its add in OnEnable, so a hidden lobby stops reacting to
			// replies and messages.
			PhotonClient.removeEvtListener(EventCode.Message, eventMessage);
		}

		public void goGameRoom() {
			if (game.myPlayer.Gold >= 300) {
				gameObject.SetActive(false);
				RoomPanel.SetActive(true);
			} else {
				// The prompt's ok button sends goShop to this panel's object, which opens the
				// shop; cancel calls nothing.
				game.choosePrompt(game.messageDict[31], "goShop", "", gameObject);
			}
		}

		public void appGameOnClick(int id) {
			game.commonPrompt(game.messageDict[12], "", null);
		}

		public void goShop() {
			shopPanel.SetActive(true);
		}

		/**
		 * 任务列表: 新任务各建一项, 已有的经自己的监听刷新
		 */
		void showTasks() {
			foreach (TaskData task in game.taskDict.Values) {
				if (!taskItems.ContainsKey(task.id)) {
					// Rows stack downward 110 units each in the order they are added, e.g. the
					// third new row goes at y=-220.
					GameObject item = addItem("Prefabs/TaskItemPrefab", taskGrid, "item" + task.id, new Vector3(0, -110 * taskItems.Count, 0));
					TaskItemPrefab taskItem = item.GetComponent<TaskItemPrefab>();
					taskItem.Init(task);
					taskItems.Add(task.id, taskItem);
				}
			}
		}

		GameObject addItem(string path, Transform grid, string name, Vector3 pos) {
			GameObject item = (GameObject)Instantiate(Resources.Load(path));
			item.name = name;
			item.transform.parent = grid;
			item.transform.localPosition = pos;
			item.transform.localScale = new Vector3(1, 1, 1);
			return item;
		}

		void opGetQuest(int code, PhotonData data) {
			showTasks();
		}

		// Game's own listener has set loginDay from the reply already.
		void opGetReward(int code, PhotonData data) {
			// This runs for every GetReward reply, whatever its type, and checks only loginDay,
			// which is -1 when no reward is pending.
			if (game.loginDay >= 0) {
				loginRewardPanel.SetActive(true);
			}
		}

		void eventMessage(PhotonData data) {
			// The banner is switched on before the text is queued, so the message shows even if
			// the banner was hidden; the text comes under the Age parameter key.
			systemMessage.gameObject.SetActive(true);
			systemMessage.addMessageList(data.getString(ParameterCode.Age));
		}
	}
}
