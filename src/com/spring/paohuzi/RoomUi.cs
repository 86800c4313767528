/*
 * Holds the room screen's widgets and routes per-player display calls to one of three seat frames
 * by actor number. addMyframe, addDownFrame and addUpFrame bind an actor to a seat, and that
 * binding is what lets the other per-actor calls reach a frame. playerFrameClaer and clear remove
 * the binding and turn frames to their back side. Seat positions are returned in cardGrid's local
 * space, so card animations under cardGrid can move between seats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using com.spring.paohuzi.domain;

namespace com.spring.paohuzi
{
	/// <summary>
	/// The room's view: widgets the scene fills, and per-actor calls handed to the PlayerFrame
	/// that actor sits in. Calls for an actor without a frame do nothing.
	/// </summary>
	public class RoomUi : MonoBehaviour {
		public GameObject GameLobbyPanel;
		public RoomPanelOL roomPanelOL;
		public BalancePanel balancePanel;
		public GameObject buttonAndroid;
		public Transform cardGrid;
		public Transform dealCardGrid;
		public Transform eatCardGrid;
		public Transform handCardGrid;
		public PlayerFrame myFrame;
		public PlayerFrame downFrame;
		public PlayerFrame upFrame;
		public GameObject goodLuck;
		public GameObject labelManager;
		public UILabel labelRoomName;
		public UILabel labelRoomOdd;
		public UILabel labelCardCount;//剩余牌数
		public UILabel labelLottery;//翻开的牌
		public UILabel labelTime;//时钟
		public UILabel messageLabel;
		public GameObject messageOb;//滚动消息条
		public UILabel talkRecordLabel;//聊天记录
		public Transform operationButton;
		public GameObject operationPanel;
		public GameObject outRoom;
		public GameObject slideOb;
		public UILabel tingLabel;
		public UILabel tipsLabel;
		public GameObject waitLabel;

		/// <summary>
		/// Maps actor number to seat frame; re-adding an actor replaces its seat, and two actors
		/// added to the same seat share one frame.
		/// </summary>
		private Dictionary<int, PlayerFrame> frameDict = new Dictionary<int, PlayerFrame>();

		public void addMyframe(int actorNr) {
			frameDict[actorNr] = myFrame;
		}

		public void addDownFrame(int actorNr) {
			frameDict[actorNr] = downFrame;
		}

		public void addUpFrame(int actorNr) {
			frameDict[actorNr] = upFrame;
		}

		public void setInitPlayerFrame(PlayerData player) {
			// The seat is looked up by player.UserId, so that value must equal the actor number
			// the seat was bound with.
			PlayerFrame frame = getFrame(player.UserId);
			if (frame != null) {
				frame.Init(player);
			}
		}

		/**
		 * 玩家离开: 反面并释放座位
		 */
		public void playerFrameClaer(int actorNr) {
			PlayerFrame frame = getFrame(actorNr);
			if (frame != null) {
				frame.setVerso();
				// Once the entry is removed, later calls for this actor do nothing until it is
				// seated again.
				frameDict.Remove(actorNr);
			}
		}

		public void setShowTime(int actorNr, int seconds, bool isShow) {
			PlayerFrame frame = getFrame(actorNr);
			if (frame == null) {
				return;
			}
			if (isShow) {
				frame.setShowClock(seconds);
			} else {
				frame.unShowClock();
			}
		}

		public void setScore(int actorNr, bool isShow, int score) {
			PlayerFrame frame = getFrame(actorNr);
			if (frame != null) {
				frame.setScore(isShow, score);
			}
		}

		public void setPFBanker(int actorNr, bool isShow) {
			PlayerFrame frame = getFrame(actorNr);
			if (frame != null) {
				frame.isBanker(isShow);
			}
		}

		public void showMoney(bool isShow) {
			// Covers only seated actors; frames with no actor keep their current effect state.
			foreach (PlayerFrame frame in frameDict.Values) {
				frame.playerNameEffect.OnAndOffEffect(isShow);
			}
		}

		public void addCardPile(int actorNr, CardPrefab cardPrefab) {
			PlayerFrame frame = getFrame(actorNr);
			if (frame != null) {
				frame.addCardPile(cardPrefab);
			}
		}

		public void addCardPiles(int actorNr, ArrayList cardIds) {
			PlayerFrame frame = getFrame(actorNr);
			if (frame != null) {
				frame.addCardPiles(cardIds);
			}
		}

		public void addCardPrefab(int actorNr, List<CardData> cards, bool isThere) {
			PlayerFrame frame = getFrame(actorNr);
			if (frame != null) {
				frame.addCardPrefab(cards, isThere);
			}
		}

		/**
		 * 出牌位置(cardGrid下的本地坐标)
		 */
		public Vector3 payCardPos(int actorNr) {
			PlayerFrame frame = getFrame(actorNr);
			if (frame == null) {
				// An unseated actor gets Vector3.zero, which is cardGrid's origin rather than an
				// error.
				return Vector3.zero;
			}
			// InverseTransformPoint maps the world position into cardGrid's space, so the result
			// can be used as the localPosition of a child of cardGrid.
			return cardGrid.InverseTransformPoint(frame.payCardPos.transform.position);
		}

		/**
		 * 玩家头像位置(cardGrid下的本地坐标)
		 */
		public Vector3 playerFramePos(int actorNr) {
			PlayerFrame frame = getFrame(actorNr);
			if (frame == null) {
				return Vector3.zero;
			}
			return cardGrid.InverseTransformPoint(frame.transform.position);
		}

		public void showTalkFrame(int actorNr, string text) {
			PlayerFrame frame = getFrame(actorNr);
			if (frame != null) {
				frame.showTalk(text);
			}
		}

		public void showLookFrame(int actorNr, int id) {
			PlayerFrame frame = getFrame(actorNr);
			if (frame != null) {
				frame.showLook(id);
			}
		}

		public void addTalkRecord(string text) {
			// A newline is added only between entries, so the record never starts with a blank
			// line.
			if (talkRecordLabel.text.Length > 0) {
				talkRecordLabel.text += "\n";
			}
			talkRecordLabel.text += text;
		}

		public void setlabelCardCount(int count) {
			labelCardCount.text = count + string.Empty;
		}

		public void showOpenLottery(string text) {
			labelLottery.text = text;
		}

		public void setMessageFront() {
			messageOb.SetActive(true);
		}

		public void setMessageVerso() {
			messageOb.SetActive(false);
		}

		/**
		 * 停止滚动消息并隐藏
		 */
		public void unShowMessageLable() {
			// Killing the tweens on the label's transform stops the scroll before the text is
			// cleared, so it cannot keep moving a hidden label.
			HOTween.Kill(messageLabel.transform);
			messageLabel.text = string.Empty;
			messageLabel.gameObject.SetActive(false);
			setMessageVerso();
		}

		public void timerString() {
			// Uses the device's local time on a 24-hour clock, e.g. 21:05; the label changes only
			// when this is called again.
			labelTime.text = DateTime.Now.ToString("HH:mm");
		}

		public void showBalance() {
			balancePanel.showBalance();
		}

		/**
		 * 回大厅并打开商城
		 */
		public void goShop() {
			// The room is left through roomPanelOL before the shop panel held by the lobby is
			// switched on.
			roomPanelOL.exit();
			GameLobbyPanel.GetComponent<LobbyPanel>().goShop();
		}

		/**
		 * 清空房间: all 时连聊天记录一起清空
		 */
		public void clear(bool all) {
			// All three seats are reset even if they are empty, and the bindings are dropped, so
			// seats must be bound again before per-actor calls work.
			myFrame.setVerso();
			downFrame.setVerso();
			upFrame.setVerso();
			frameDict.Clear();
			labelManager.SetActive(false);
			tingLabel.text = string.Empty;
			labelCardCount.text = string.Empty;
			labelLottery.text = string.Empty;
			balancePanel.gameObject.SetActive(false);
			// A clear(false) keeps the chat history.
			if (all) {
				talkRecordLabel.text = string.Empty;
			}
		}

		private PlayerFrame getFrame(int actorNr) {
			PlayerFrame frame;
			// TryGetValue leaves frame null for an unknown actor, and that null is what turns each
			// per-actor call into a no-op.
			frameDict.TryGetValue(actorNr, out frame);
			return frame;
		}
	}
}
