/*
 * Runs the client side of an online three-seat card room. While the panel is enabled it listens
 * for server events and operation replies, and turns each payload into seat frames, hand cards,
 * animated played cards, timers and action prompts. The local player's choices go back to the
 * server through GameClient. Handlers and tween callbacks never change the screen phase directly:
 * they set nextState, and the next Update applies it once through a small state machine. Handlers
 * share playerDict, curCardPrefab, lostCard and isPayCard, so any handler can change what another
 * one sees next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.spring.paohuzi.domain;
using Holoville.HOTween;
using com.spring.paohuzi.socket;
using Holoville.HOTween.Core;

namespace com.spring.paohuzi
{
		public class RoomPanelOL : RoomPanel
		{
				/// <summary>
				/// Queue of scrolling server messages, read first-in first-out by playMessage;
				/// eventMessage appends to it.
				/// </summary>
				public List<string> messageList = new List<string> ();
				/// <summary>
				/// Pool of tips not yet shown. Each tip is removed once shown, and the pool is
				/// reloaded from DataXml only when it is empty, so no tip repeats until all have
				/// been used.
				/// </summary>
				ArrayList gameTips = new ArrayList ();
				/// <summary>
				/// Three slots in seat order: index 0 is the local player, 1 is the player on the
				/// down frame and 2 the player on the up frame, as filled by setSeat.
				/// </summary>
				public int[] playerSedIds;
				Game game;
				int bankerNr;
				/// <summary>
				/// True while a message tween is running, so eventMessage only queues and does not
				/// start a second scroll.
				/// </summary>
				bool isPlayMessage;
				/// <summary>
				/// Frame counter, reset to 0 on every state change; state 5 compares it with
				/// game.delayTime.
				/// </summary>
				int time;
				/// <summary>
				/// Card id from the last ShowGameAction event, sent back with CancelAction when the
				/// player gives up the action.
				/// </summary>
				byte opCardCode;
				public int curStageId;
				/// <summary>
				/// Set by EventSettleAccount. Update shows the balance in state 5 only after this
				/// flag is set.
				/// </summary>
				bool isBalance;
				/// <summary>
				/// Drawn card shown by EventShowLastCard until its tween callback, or
				/// EventConfirmAction, destroys it.
				/// </summary>
				GameObject lostCard;
				/// <summary>
				/// helpMoney and helpCount stay -1 until a BrokeHelp event supplies values;
				/// OnEnable and again reset them.
				/// </summary>
				public int helpMoney;
				public int helpCount;

				/// <summary>
				/// Collects the card ids chosen for an eat action; sendEat sends them all together.
				/// </summary>
				public void eatID (byte id)
				{
						eatIds.Add (id);
				}
		
				public void sendEat ()
				{
						// The list is cleared after sending so the next eat choice starts empty.
						GameClient.ConfirmActoin ((byte)eGameAction.Chi, eatIds);
						eatIds.Clear ();
						showOperation (false, null);
				}

				/// <summary>
				/// Plays a hand card only while isPayCard is true, which EventWaitTime or
				/// EventReconnect sets when the server names the local player. Otherwise the
				/// dragged card goes back to its place.
				/// </summary>
				public void payCard (CardPrefab cardPrefab)
				{
						if (isPayCard) {
								if (curCardPrefab != null) {// 收牌堆里面
										roomUi.addCardPile (curActorNr, curCardPrefab);
								}
								// Order matters: the card leaves the hand before payCardPrefab
								// clones it and destroys the original, and the server is told only
								// after the local display has moved.
								RemoveHandCard (cardPrefab.card.id);
								
								payCardPrefab (cardPrefab);

								GameClient.PutCard (cardPrefab.card.id);
				
								// Clearing the flag at once blocks a second card from being played
								// before the OpPutCard reply arrives.
								isPayCard = false;
								roomUi.slideOb.SetActive (isPayCard);
						} else {
								cardPrefab.recoveryPos ();
						}
				}

				/// <summary>
				/// Registers exactly the handlers that OnDisable removes, so a disabled panel
				/// receives no room traffic.
				/// </summary>
				void OnEnable ()
				{
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.Join, EventJoin);
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.Leave, EventLeave);
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.DealCard, EventDealCard);
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.ShowLastCard, EventShowLastCard);
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.ShowOpCard, EventShowOpCard);
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.ShowGameAction, EventShowGameAction);
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.ConfirmAction, EventConfirmAction);
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.SendWaitTime, EventWaitTime);
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.ShowTimeActors, EventActorsTime);
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.SettleAccount, EventSettleAccount);
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.Reconnect, EventReconnect);
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.Chat, EventChat);
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.UseAIStatus, EventUseAIStatus);
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.Message, eventMessage);
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.BrokeHelp, eventBrokeHelp);
						PhotonClient.addEvtListener (ALMETRA.Operations.EventCode.Listen, EventListen);

						PhotonClient.addOpListener (ALMETRA.Operations.OperationCode.Join, OpJoin);
						PhotonClient.addOpListener (ALMETRA.Operations.OperationCode.PutCard, OpPutCard);
						PhotonClient.addOpListener (ALMETRA.Operations.OperationCode.Leave, OpLeave);
						PhotonClient.addOpListener (ALMETRA.Operations.OperationCode.GetCurrentGame, getCurrentGame);

						curStageId = myPlayer.stageId;
						// Random.Range with int bounds excludes the upper bound, so one of the
						// tracks numbered 1 to 5 is chosen. The music only restarts when the name
						// differs from the track already playing.
						curMusizId = UnityEngine.Random.Range (1, 6);
						helpMoney = -1;
						helpCount = -1;
						string al = "Audio/Music/Lobby_" + curMusizId;
						if (MyTools.curMusicName != al) {
								MyTools.PlayMusic (al, false);
						}
						
						// Forces state 0 on the next Update, which joins or reconnects.
						nextState = 0;
						
						// Cleared here because states 0 and 1 Add the local player, and Add throws
						// on a duplicate key.
						playerDict.Clear ();
				}

				/// <summary>
				/// The removals mirror the registrations in OnEnable.
				/// </summary>
				void OnDisable ()
				{
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.Join, EventJoin);
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.Leave, EventLeave);
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.Message, eventMessage);
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.DealCard, EventDealCard);
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.ShowLastCard, EventShowLastCard);
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.ShowOpCard, EventShowOpCard);
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.ShowGameAction, EventShowGameAction);
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.ConfirmAction, EventConfirmAction);
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.SendWaitTime, EventWaitTime);
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.ShowTimeActors, EventActorsTime);
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.SettleAccount, EventSettleAccount);
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.Reconnect, EventReconnect);
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.Chat, EventChat);
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.UseAIStatus, EventUseAIStatus);
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.BrokeHelp, eventBrokeHelp);
						PhotonClient.removeEvtListener (ALMETRA.Operations.EventCode.Listen, EventListen);

						PhotonClient.removeOpListener (ALMETRA.Operations.OperationCode.GetCurrentGame, getCurrentGame);
						PhotonClient.removeOpListener (ALMETRA.Operations.OperationCode.Join, OpJoin);
						PhotonClient.removeOpListener (ALMETRA.Operations.OperationCode.PutCard, OpPutCard);
						PhotonClient.removeOpListener (ALMETRA.Operations.OperationCode.Leave, OpLeave);

						isPlayMessage = false;
						// again() may set nextState to 1 for a rejoin. It is set back to 0
						// afterwards, so the next enable always starts from the join/reconnect
						// path.
						again ();
						nextState = 0;
						
						roomUi.clear (true);

						messageList.Clear ();
						roomUi.unShowMessageLable ();
				}
			
				void Awake ()
				{
						playerSedIds = new int[3];
						if (Application.platform == RuntimePlatform.WindowsPlayer) {
								// On the Windows player only, the window is fixed at 1024x682 and
								// not full screen.
								Screen.SetResolution (1024, 682, false);
						}
						game = Game.game;
						myPlayer = game.myPlayer;
				}

				/// <summary>
				/// A transition runs only when a handler has set nextState to 0 or above. nextState
				/// then returns to -1, so each state's entry code runs exactly once. The second
				/// switch holds the code that runs every frame.
				/// </summary>
				void Update ()
				{
						playMusiz ();
						roomUi.timerString ();
						if (nextState >= 0) {
								switch (curState) {
								case 0:
										break;
								case 1:
										break;
								case 3:
										break;	
								case 6:
										break;
								default:
										break;
								}
								
								time = 0;
								curState = nextState;
								nextState = -1;
								
								switch (curState) {
								case 0:
										// State 2 has no case of its own, so after joining the
										// panel idles until an event such as DealCard moves it on.
										nextState = 2;

										// A pending reconnect is consumed here. EventReconnect
										// then rebuilds the table, while a normal join shows a
										// waiting label and a tip.
										if (game.isReconnect) {
												GameClient.Reconnect ();
												game.isReconnect = false;
										} else {
												GameClient.JoinRoom ();
												roomUi.waitLabel.SetActive (true);
												roomUi.tipsLabel.gameObject.SetActive (true);
												if (gameTips.Count == 0) {
														gameTips = DataXml.gameTips ();
												}
												// Picks a random remaining tip and removes it.
												// Example: with 3 tips left, Range(0,3) returns 0 to
												// 2, and the pool shrinks to 2.
												int i = UnityEngine.Random.Range (0, gameTips.Count);
												string tips = gameTips [i] as string;
												roomUi.tipsLabel.text = "小提示：" + tips;
												gameTips.RemoveAt (i);
										}
										
										// The local player is always seat slot 0 and is added
										// before any join events, so EventJoin skips its id.
										playerDict.Add (myPlayer.UserId, myPlayer);
										playerSedIds [0] = myPlayer.UserId;
										roomUi.addMyframe (myPlayer.UserId);
										roomUi.setInitPlayerFrame (myPlayer);
										break;

								// Rejoin entered from again() after a round. The steps are the
								// same as a fresh join, except JoinRoom is sent last and no
								// reconnect is tried.
								case 1:
										nextState = 2;
										roomUi.waitLabel.SetActive (true);
										roomUi.tipsLabel.gameObject.SetActive (true);
										if (gameTips.Count == 0) {
												gameTips = DataXml.gameTips ();
										}
										int j = UnityEngine.Random.Range (0, gameTips.Count);
										string t = gameTips [j] as string;
										roomUi.tipsLabel.text = "小提示：" + t;
										gameTips.RemoveAt (j);
										
										playerDict.Add (myPlayer.UserId, myPlayer);
										playerSedIds [0] = myPlayer.UserId;
										roomUi.addMyframe (myPlayer.UserId);
										roomUi.setInitPlayerFrame (myPlayer);
										GameClient.JoinRoom ();
										
										break;
										
								case 3:
										break;

								// Entered once a card has been shown or a reconnect has finished.
								// It hides the waiting UI and takes a new copy of the stage id.
								case 4:
										game.delayTime = 0;
										roomUi.showMoney (true);

										roomUi.waitLabel.SetActive (false);
										roomUi.tipsLabel.gameObject.SetActive (false);

										curStageId = myPlayer.stageId;

										break;

								// End of a round: hides every player's timer and forgets the
								// players, so the next join builds the seats again.
								case 5:
										roomUi.showMoney (false);

										foreach (PlayerData player in playerDict.Values) {
												roomUi.setShowTime (player.UserId, 0, false);
										}
										playerDict.Clear ();
										showOperation (false, null);

										break;
								default:
										break;
								}
						}
						switch (curState) {
						case 0:
								break;
						
						case 3:
								break;

						case 5:
								// Shows the balance once more frames have passed than
								// game.delayTime. Example: with delayTime 0, the first frame makes
								// time 1 and the balance appears; with 30, it appears on frame 31.
								// A local Hu enters state 5 without isBalance, so the panel waits
								// here for SettleAccount.
								if (isBalance) {
										if ((++time) > game.delayTime) {
												game.delayTime = 0;
												roomUi.showBalance ();
												nextState = 6;
												isBalance = false;
										}
								}
								break;

						case 6:
								break;

						default:
								break;
						}
				}

				/// <summary>
				/// Maps absolute seats 1 to 3 onto screen slots. The seat after the local one,
				/// wrapping 3 to 1, gets the down frame and slot 1. The seat two after gets the up
				/// frame and slot 2. Example: mseat 2 puts yseat 3 down and yseat 1 up. An equal
				/// seat, or values outside 1 to 3, changes nothing.
				/// </summary>
				void setSeat (int mseat, int yseat, int key)
				{
						if (mseat == 1) {
								if (yseat == 2) {
										roomUi.addDownFrame (key);
										playerSedIds [1] = key;
								} else if (yseat == 3) {
										playerSedIds [2] = key;
										roomUi.addUpFrame (key);
								}
						} else if (mseat == 2) {
								if (yseat == 3) {
										roomUi.addDownFrame (key);
										playerSedIds [1] = key;
								} else if (yseat == 1) {
										playerSedIds [2] = key;
										roomUi.addUpFrame (key);
								}
						} else if (mseat == 3) {
								if (yseat == 1) {
										roomUi.addDownFrame (key);
										playerSedIds [1] = key;
								} else if (yseat == 2) {
										playerSedIds [2] = key;
										roomUi.addUpFrame (key);
								}
						}
				}
				
				void OpJoin (int code, PhotonData data)
				{
						// On success the room name and multiplier are shown. A gold shortage opens
						// the prompt built from message 22. LeaveRooming retries the join at once.
						if (code == 0) {
								string roomName = data.getString (ALMETRA.Operations.ParameterCode.MapName);
								int beiShu = data.getInt (ALMETRA.Operations.ParameterCode.BombStep);
								roomUi.labelRoomName.text = roomName;
								roomUi.labelRoomOdd.text = beiShu + string.Empty;
								roomUi.labelManager.SetActive (true);
						} else if (code == (int)ALMETRA.Operations.ReturnCode.GoldNotEnough) {
								
								game.choosePrompt (game.messageDict [22], "goShop", "exit", gameObject);
						} else if (code == (int)ALMETRA.Operations.ReturnCode.LeaveRooming) {
								GameClient.JoinRoom ();
						}
				}

				void OpPutCard (int code, PhotonData data)
				{
						// Any reply to PutCard, success or not, ends the local player's turn to
						// play.
						isPayCard = false;
						roomUi.slideOb.SetActive (isPayCard);
				}

				void EventJoin (PhotonData data)
				{
						// The payload lists every actor in the room, so only ids not yet in
						// playerDict are added. A repeated join event is therefore harmless. Both
						// the local id and each new id must be keys of locationList, or the lookup
						// throws.
						Dictionary<int, int> locationList = data.getEnum<Dictionary<int, int>> (ALMETRA.Operations.ParameterCode.ActorLocationList);
						int[] actors = data.getEnum<int[]> (ALMETRA.Operations.ParameterCode.Actors);
						Hashtable properties = null;
						if (data.has (ALMETRA.Operations.ParameterCode.ActorProperties)) {
								properties = data.getEnum<Hashtable> (ALMETRA.Operations.ParameterCode.ActorProperties);
						}

						for (int i = 0; i < actors.Length; i++) {
								if (!playerDict.ContainsKey (actors [i])) {
										PlayerData player = new PlayerData ();
										player.UserId = actors [i];
										setSeat (locationList [myPlayer.UserId], locationList [player.UserId], player.UserId);
										if (properties != null && properties.ContainsKey (player.UserId)) {
												Hashtable pro = (Hashtable)properties [player.UserId];
												PhotonData pdata = PhotonData.get (pro);
												player.parse (pdata);
										
										}
										roomUi.setInitPlayerFrame (player);
										playerDict.Add (player.UserId, player);
								}
						}
						// The waiting UI is hidden once all three seats are filled.
						if (playerDict.Count >= 3) {
								roomUi.waitLabel.SetActive (false);
								roomUi.tipsLabel.gameObject.SetActive (false);
						}
				}

				void OpLeave (int code, PhotonData data)
				{
						// A successful leave, or the server saying the player was not in a room,
						// both return to the lobby; any other code shows the outRoom notice.
						if (code == 0 || code == (int)ALMETRA.Operations.ReturnCode.NoJoinRoom) {
								exit ();
						} else {
								roomUi.outRoom.SetActive (true);
						}
				}

				void EventLeave (PhotonData data)
				{
						// Frames are cleared only before play starts (states below 4). After that
						// the leaving player's frame and cards stay on the table.
						if (curState < 4) {
								int actorNr = data.getInt (ALMETRA.Operations.ParameterCode.ActorNr);
								if (actorNr != myPlayer.UserId) {
										roomUi.playerFrameClaer (actorNr);
										if (playerDict.ContainsKey (actorNr)) {
												playerDict.Remove (actorNr);
										}
								}
						}
				}

				void EventDealCard (PhotonData data)
				{
						nextState = 3;
						dealGrid (20);
						roomUi.setlabelCardCount (80);
						bankerNr = data.getInt (ALMETRA.Operations.ParameterCode.BankerNr);
						roomUi.setPFBanker (bankerNr, true);

						// A non-zero ItemId2 is an extra card added to the dealt list; item2 is
						// also passed to Deal on its own.
						ArrayList list = data.getList (ALMETRA.Operations.ParameterCode.Cards);
						byte item2 = 0;
						if (data.has (ALMETRA.Operations.ParameterCode.ItemId2)) {
								item2 = data.getByte (ALMETRA.Operations.ParameterCode.ItemId2);
								if (item2 != 0) {
										list.Add (item2);
								}
						}
						Deal (list, item2, true);
				}		

				void EventWaitTime (PhotonData data)
				{
						int awaitSec = data.getInt (ALMETRA.Operations.ParameterCode.AwaitTime);
						// The BankerNr parameter carries the actor whose turn it is here. Only
						// that player's countdown is shown, and only the local player gets
						// permission to play.
						int actorNr = data.getInt (ALMETRA.Operations.ParameterCode.BankerNr);
						isPayCard = actorNr == myPlayer.UserId;
						roomUi.slideOb.SetActive (isPayCard);
						foreach (PlayerData player in playerDict.Values) {
								if (player.UserId == actorNr) {
										roomUi.setShowTime (player.UserId, awaitSec, true);
								} else {
										roomUi.setShowTime (player.UserId, 0, false);
								}
						}
				}

				void EventActorsTime (PhotonData data)
				{
						int sec = data.getInt (ALMETRA.Operations.ParameterCode.AwaitActionTime);
						ArrayList actorNrs = data.getList (ALMETRA.Operations.ParameterCode.ItemId);
						// An empty list means nobody is waiting to act, so the action prompt is
						// closed.
						if (actorNrs.Count == 0) {
								showOperation (false, null);
						}
						foreach (PlayerData player in playerDict.Values) {
								roomUi.setShowTime (player.UserId, 0, false);
						}
						bool isContains = false;
						// Goes through the seat slots in order and shows a timer for the first
						// listed actor only. Example: seats [me, C, B] and list {B, C} show C's
						// timer alone.
						foreach (int actorNrKey in playerSedIds) {
								foreach (int actorNr in actorNrs) {
										if (actorNrKey == actorNr) {
												roomUi.setShowTime (actorNr, sec, true);
												isContains = true;
												break;
										}
								}
								if (isContains) {
										break;
								}
						}
				}

				void EventShowLastCard (PhotonData data)
				{
						int sec = data.getInt (ALMETRA.Operations.ParameterCode.AwaitActionTime);

						byte itemId = data.getByte (ALMETRA.Operations.ParameterCode.ItemId);
						int actorNr = data.getInt (ALMETRA.Operations.ParameterCode.LastPutPlayer);
						roomUi.setShowTime (actorNr, sec, true);
						int count = data.getInt (ALMETRA.Operations.ParameterCode.LastCardCount);
						roomUi.setlabelCardCount (count);
						removeDealGrid (count);
						// The presence of Description decides whether to read the Lottery string.
						if (data.has (ALMETRA.Operations.ParameterCode.Description)) {
								string lottery = data.getString (ALMETRA.Operations.ParameterCode.Lottery);
								roomUi.showOpenLottery (lottery);
						}
						CardData card = new CardData ();
						card.id = itemId;
			
						GameObject cardObject = (GameObject)Instantiate (Resources.Load ("Prefabs/cardLongPrefab"));
						cardObject.transform.parent = roomUi.cardGrid;
						lostCard = cardObject;
						CardPrefab cardPrefab = cardObject.GetComponent<CardPrefab> ();
						// The drawn card starts at the deal pile at 0.3 scale, then moves to the
						// drawer's play spot while growing to full size.
						cardPrefab.InitCard (card, 4, roomUi.dealCardGrid.parent.localPosition, new Vector3 (0.3f, 0.3f, 1f)); 

						cardPrefab.showLight (true);
			
						Vector3 playerfVector3 = roomUi.payCardPos (actorNr);
						HOTween.To (cardObject.transform, 0.5f, new TweenParms ()
								.Prop ("localPosition", playerfVector3)
						);
				
						HOTween.To (cardObject.transform, 0.5f, new TweenParms ()
								.Prop ("localScale", new Vector3 (1, 1, 1))
						);
						MyTools.PlaySound ("Audio/sound/fapai", 1f, 1f);
						// After the server's wait time, another player's card shrinks into that
						// player's frame and clearShowCard runs. The local player's card shrinks
						// in place and addCardPrefab runs. Both callbacks set state 4.
						if (actorNr != myPlayer.UserId) {
								CardPrefabSort ();
								HOTween.To (cardObject.transform, 0.5f, new TweenParms ()
										.Prop ("localScale", Vector3.zero)             
										.Delay (sec)
										.OnComplete (clearShowCard)
								);
								HOTween.To (cardObject.transform, 0.5f, new TweenParms ()
										.Prop ("localPosition", roomUi.playerFramePos (actorNr))
										.Delay (sec)
								);
						} else {
								HOTween.To (cardObject.transform, 0.2f, new TweenParms ()
										.Prop ("localScale", Vector3.zero)   
										.Delay (sec)
										.OnComplete (addCardPrefab)
								);
						}
				}

				/// <summary>
				/// Tween callback for another player's drawn card: removes it and moves the panel
				/// to state 4.
				/// </summary>
				void clearShowCard ()
				{
						Destroy (lostCard);
						lostCard = null;
						nextState = 4;
				}

				/// <summary>
				/// Tween callback for the local player's drawn card; EventConfirmAction also calls
				/// it early when an action arrives while the drawn card is still on screen.
				/// </summary>
				void addCardPrefab ()
				{
						CardPrefabSort ();
						nextState = 4;
						Destroy (lostCard);
						lostCard = null;
				}
		
				/// <summary>
				/// Shows a card put into play. opType 1 starts the animation at the deal pile;
				/// opType 2 starts it at the actor's frame. Only opType 2 can mark the card as the
				/// local player's own.
				/// </summary>
				void EventShowOpCard (PhotonData data)
				{
						isPayCard = false;
						roomUi.slideOb.SetActive (isPayCard);
			
						int opType = data.getInt (ALMETRA.Operations.ParameterCode.PlayersCardType);
						byte itemId = data.getByte (ALMETRA.Operations.ParameterCode.ItemId);
						int actorNr = data.getInt (ALMETRA.Operations.ParameterCode.PlayersCardActorNr);
						int count = data.getInt (ALMETRA.Operations.ParameterCode.LastCardCount);
						roomUi.setlabelCardCount (count);
						removeDealGrid (count);
			
						CardPrefab cardPrefab = null;
						Vector3 pos = Vector3.zero;

						bool isMyPlayer = false;
						if (opType == 1) {
								pos = roomUi.dealCardGrid.parent.localPosition;
						} else if (opType == 2) {
								pos = roomUi.playerFramePos (actorNr);
								isMyPlayer = actorNr == myPlayer.UserId;
						}
			
						int cardType = -1;
						if (!isMyPlayer) {
								// The card already on display is moved to its owner's pile before
								// a new one takes its place.
								if (curCardPrefab != null) {// 收牌堆里面
										roomUi.addCardPile (curActorNr, curCardPrefab);
								}
				
								// Ids below 10 create no card object, so cardType stays -1, no
								// type sound plays and setCurActorNr receives null.
								if (itemId >= 10) {
										CardData card = new CardData ();
										card.id = itemId;
										//判断类型，
										cardType = card.type;
										card.isVerso = false;
										GameObject cardObject = (GameObject)Instantiate (Resources.Load ("Prefabs/cardLongPrefab"));
										cardObject.transform.parent = roomUi.cardGrid;
										cardPrefab = cardObject.GetComponent<CardPrefab> ();
										cardPrefab.InitCard (card, 21, pos, new Vector3 (0.4f, 0.4f, 1f)); 
										cardPrefab.showLight (true);
					
					
					
										Vector3 playerfVector3 = roomUi.payCardPos (actorNr);
										HOTween.To (cardObject.transform, 0.5f, new TweenParms ()
												.Prop ("localPosition", playerfVector3)
										);
					
										HOTween.To (cardObject.transform, 0.5f, new TweenParms ()
												.Prop ("localScale", new Vector3 (1, 1, 1))
										);
								}	
								MyTools.PlaySound ("Audio/sound/fapai", 1f, 1f);
								if (cardType >= 0) {
										// playerDict must hold the actor, or this lookup throws.
										PlayerData player = playerDict [actorNr];
										string name = "Audio/cardType/C_" + player.Sex + "_" + cardType;
										MyTools.PlaySound (name, 1f, 1f);
								}
								setCurActorNr (actorNr, cardPrefab);
						} else {
								// The local play was already drawn by payCard. If the server
								// confirms a different id, the faces of the hand card and the
								// shown card are swapped so the screen matches the server.
								// getHandCard must find that id in the hand.
								if (curCardPrefab != null) {
										if (curCardPrefab.card.id != itemId) {
												cardPrefab = getHandCard (itemId);
												CardData card1 = new CardData ();
												card1.id = itemId;
												CardData card2 = new CardData ();
												card2.id = curCardPrefab.card.id;
												cardPrefab.setCard (card2);
												curCardPrefab.setCard (card1);
										}
								} else {
										// Used when no card is on display, for example when the
										// server plays for the local player. The card is taken
										// from the hand and animated out.
										cardPrefab = RemoveHandCard (itemId);
										if (cardPrefab != null) {
												payCardPrefab (cardPrefab);
										}
								}
						}
				}

				/// <summary>
				/// Replaces a hand card with a copy under the same parent at the same x and y, with
				/// z set to 1. The original is destroyed, and the copy flies to the local play spot
				/// and becomes the current card.
				/// </summary>
				void payCardPrefab (CardPrefab cardPrefab)
				{
						GameObject cardObject = (GameObject)Instantiate (Resources.Load ("Prefabs/cardLongPrefab"));
						cardObject.transform.parent = cardPrefab.transform.parent;
						CardPrefab cardPrefab2 = cardObject.GetComponent<CardPrefab> ();
						cardPrefab2.InitCard (cardPrefab.card, 21, new Vector3 (cardPrefab.transform.localPosition.x, cardPrefab.transform.localPosition.y, 1), new Vector3 (1, 1, 1)); 
						cardPrefab2.showLight (true);

						int cardType = cardPrefab.card.type;

						Vector3 playerfVector3 = roomUi.payCardPos (myPlayer.UserId);
						HOTween.To (cardPrefab2.transform, 0.5f, new TweenParms ()
								.Prop ("localPosition", playerfVector3)
						);
			
						HOTween.To (cardPrefab2.transform, 0.5f, new TweenParms ()
								.Prop ("localScale", new Vector3 (1, 1, 1))
						);
			
						roomUi.setShowTime (myPlayer.UserId, 0, false);
			
						Destroy (cardPrefab.gameObject);
						cardPrefab = cardPrefab2;
						MyTools.PlaySound ("Audio/sound/fapai", 1f, 1f);
						if (cardType >= 0) {
								string name = "Audio/cardType/C_" + myPlayer.Sex + "_" + cardType;
								MyTools.PlaySound (name, 1f, 1f);
						}
						setCurActorNr (myPlayer.UserId, cardPrefab);
				}

				void EventShowGameAction (PhotonData data)
				{
						ArrayList gameActions = data.getList (ALMETRA.Operations.ParameterCode.Data);
						// The card code is kept so actoinGiveUp can name it when cancelling.
						opCardCode = data.getByte (ALMETRA.Operations.ParameterCode.ItemId);
						showGameAction (gameActions);
				}

				void showGameAction (ArrayList datas)
				{
						// actions is rebuilt on every prompt. eatCardList is cleared only when an
						// entry carries eat options, so an entry without them leaves the previous
						// options in place.
						actions.Clear ();
						foreach (Hashtable hashtable in datas) {
				
								byte gameAction = (byte)hashtable [(byte)ALMETRA.Operations.ParameterCode.GameAction];
								actions.Add (gameAction);
				
								if (hashtable.ContainsKey ((byte)ALMETRA.Operations.ParameterCode.CardLists)) {
										ArrayList data2 = (ArrayList)hashtable [(byte)ALMETRA.Operations.ParameterCode.CardLists];
										eatCardList.Clear ();
										// Eat options nest up to three levels: each option can
										// hold sub-options (CardLists2), which can hold their own
										// (CardLists3). actoinEat later passes the whole tree to
										// the eat panel.
										foreach (Hashtable hashtable1 in data2) {
												CardList cardList = new CardList ();
												eatCardList.Add (cardList);
												cardList.cardIds = (ArrayList)hashtable1 [(byte)ALMETRA.Operations.ParameterCode.CardList];
												cardList.ItemId = (byte)hashtable1 [(byte)ALMETRA.Operations.ParameterCode.ItemList];
												if (hashtable1.ContainsKey ((byte)ALMETRA.Operations.ParameterCode.CardLists2)) {
														ArrayList data3 = (ArrayList)hashtable1 [(byte)ALMETRA.Operations.ParameterCode.CardLists2];
									
														foreach (Hashtable hashtable2 in data3) {
																CardList cardList1 = new CardList ();
																cardList1.cardIds = (ArrayList)hashtable2 [(byte)ALMETRA.Operations.ParameterCode.CardList];
																cardList1.ItemId = (byte)hashtable2 [(byte)ALMETRA.Operations.ParameterCode.LastPutPlayer];
																cardList.cardLists.Add (cardList1);
																if (hashtable2.ContainsKey ((byte)ALMETRA.Operations.ParameterCode.CardLists3)) {
																		ArrayList data4 = (ArrayList)hashtable2 [(byte)ALMETRA.Operations.ParameterCode.CardLists3];
																		foreach (Hashtable hashtable3 in data4) {
																				CardList cardList2 = new CardList ();
																				cardList2.cardIds = (ArrayList)hashtable3 [(byte)ALMETRA.Operations.ParameterCode.CardList];
																				cardList2.ItemId = (byte)hashtable3 [(byte)ALMETRA.Operations.ParameterCode.ItemId];
																				cardList1.cardLists.Add (cardList2);
																		}
																}
														}
												}
										}
								}
						}
						showOperation (true, actions);
				}

				void EventConfirmAction (PhotonData data)
				{
						// Any card still on display, including a drawn card whose tween has not
						// finished, is cleared before the confirmed meld is drawn.
						if (curCardPrefab != null) {
								Destroy (curCardPrefab.gameObject);
								setCurActorNr (0, null);
						}
						if (lostCard != null) {
								addCardPrefab ();
						}

						curGameAction = data.getByte (ALMETRA.Operations.ParameterCode.GameAction);
						int actorNr = data.getInt (ALMETRA.Operations.ParameterCode.ActorNr);
						ArrayList list = data.getList (ALMETRA.Operations.ParameterCode.Data);
						int score = data.getInt (ALMETRA.Operations.ParameterCode.PlayersScore);
						int sum = data.getInt (ALMETRA.Operations.ParameterCode.Sum);
						int opType = data.getInt (ALMETRA.Operations.ParameterCode.PlayersCardType);
			
						// The local player's label shows the Sum value; other players show
						// PlayersScore.
						roomUi.setScore (actorNr, true, (actorNr == myPlayer.UserId ? sum : score));
			
						// A win by the local player gets the win effect and vibration and goes to
						// state 5. Every other case plays the action effect and a sound chosen by
						// action type.
						if (actorNr == myPlayer.UserId && curGameAction == (byte)eGameAction.Hu) {// 赢玩家手牌
								addMyWinCardEffect ();
								MyTools.Vibrate ();
								nextState = 5;
						} else {
								addPlayCardEffect (actorNr, curGameAction);
								switch (curGameAction) {
								case (byte)eGameAction.Peng:
										MyTools.PlaySound ("Audio/sound/peng", 1f, 1f);
										break;	
				
								case (byte)eGameAction.Chi:
										MyTools.PlaySound ("Audio/sound/chi", 1f, 1f);
										break;
					
								case (byte)eGameAction.Wei:
								case (byte)eGameAction.OldWei:
								case (byte)eGameAction.Ti:	
										MyTools.PlaySound ("Audio/sound/wei", 1f, 1f);
										break;
								}
						}
			
						List<CardData> groupCards; 
						int gType2 = 0;
						foreach (Hashtable hashtable in list) {
								ArrayList cardsIds = (ArrayList)hashtable [(byte)ALMETRA.Operations.ParameterCode.CardList];
								groupCards = new List<CardData> ();
								byte centerId = 0;
								if (hashtable.ContainsKey ((byte)ALMETRA.Operations.ParameterCode.CenterId)) {
										centerId = (byte)hashtable [(byte)ALMETRA.Operations.ParameterCode.CenterId];
								}
								foreach (byte b in cardsIds) {
										CardData card = new CardData ();
										card.id = b;
										card.isVerso = false;
										// In an eat (Chi) the card with the CenterId is greyed. A
										// CenterId of 0 greys nothing.
										if (centerId == card.id && centerId != 0 && curGameAction == (byte)eGameAction.Chi) {
												card.isGrey = true;
										}
										groupCards.Add (card);
										// Cards in the local player's confirmed meld leave the
										// hand and their objects are destroyed.
										if (actorNr == myPlayer.UserId) {
												card.gameAction = curGameAction;
												CardPrefab cardPrefabCopy;
												cardPrefabCopy = RemoveHandCard (b);
												if (cardPrefabCopy != null) {
														Destroy (cardPrefabCopy.gameObject);														
												}
										}
								}
					
								// Wei shows every card face down. OldWei and Ti leave only the
								// last card face up. Example: a four-card Ti has cards 0 to 2 face
								// down and card 3 shown.
								switch (curGameAction) {
								case (byte)eGameAction.Wei:
										foreach (CardData card in groupCards) {
												card.isVerso = true;
										}
										break;	
				
								case (byte)eGameAction.OldWei:
								case (byte)eGameAction.Ti:
										for (int i = 0; i < groupCards.Count - 1; i++) {
												CardData card = groupCards [i];
												card.isVerso = true;
										}
										break;
								}
								if (data.has (ALMETRA.Operations.ParameterCode.Type2)) {
										gType2 = data.getInt (ALMETRA.Operations.ParameterCode.Type2);
								}
								PlayerData player = playerDict [actorNr];
								// The voice clip path is built from the actor's Sex, the action
								// code and Type2, which stays 0 when the event does not carry it.
								string name = "Audio/Action/A_" + player.Sex + "_" + curGameAction + "_" + gType2;
								MyTools.PlaySound (name, 1f, 1f);

								roomUi.addCardPrefab (actorNr, groupCards, opType == 2);
						}
				}
		
				void EventSettleAccount (PhotonData data)
				{
						// The balance data goes to the panel now; Update shows it later in state
						// 5, after the delay.
						nextState = 5;
						isBalance = true;
						roomUi.balancePanel.EventSettleAccount (data);
				}

				void EventListen (PhotonData data)
				{
						bool isListen = data.getBool (ALMETRA.Operations.ParameterCode.BoolParam);
						if (isListen) {
								// The listen text is shown inside red colour markup; when
								// listening stops the label is emptied.
								roomUi.tingLabel.text = "听牌：[ff0000]" + data.getString (ALMETRA.Operations.ParameterCode.Lottery) + "[-]";
						} else {
								roomUi.tingLabel.text = string.Empty;
						}
				}

				void getCurrentGame (int code, PhotonData data)
				{
						// Any non-zero reply means there is no game to resume, so the panel
						// returns to the lobby.
						if (code != 0) {
								exit ();
						}
				}

				/// <summary>
				/// Rebuilds a game in progress from one snapshot. It restores the room labels, the
				/// deal pile, every seat's frame, discard piles and melds, the local hand, any
				/// pending action prompt, the card on display and the current turn timer, then goes
				/// to state 4.
				/// </summary>
				void EventReconnect (PhotonData data)
				{
						int actorNr = 0;
						byte itemid = 0;
						int opType = 0;
						int curActNr = 0;
						int actTime = 0;

						// The optional room block gives the banker, the displayed card id, the
						// actor who played it, its opType, and whose turn it is with the remaining
						// time.
						if (data.has (ALMETRA.Operations.ParameterCode.Data)) {
								Hashtable hashtable = data.getEnum<Hashtable> (ALMETRA.Operations.ParameterCode.Data);
								string roomName = (string)hashtable [(byte)ALMETRA.Operations.ParameterCode.MapName];
								int beiShu = (int)hashtable [(byte)ALMETRA.Operations.ParameterCode.BombStep2];
								int cardsCount = (int)hashtable [(byte)ALMETRA.Operations.ParameterCode.LastCardCount2];
								bankerNr = (int)hashtable [(byte)ALMETRA.Operations.ParameterCode.LastPutPlayer];
								itemid = (byte)hashtable [(byte)ALMETRA.Operations.ParameterCode.ItemId];

								if (hashtable.ContainsKey ((byte)ALMETRA.Operations.ParameterCode.ActorNr2)) {
										actorNr = (int)hashtable [(byte)ALMETRA.Operations.ParameterCode.ActorNr2];
								}

								if (hashtable.ContainsKey ((byte)ALMETRA.Operations.ParameterCode.PlayersCardType)) {
										opType = (int)hashtable [(byte)ALMETRA.Operations.ParameterCode.PlayersCardType];
								}

								curActNr = (int)hashtable [(byte)ALMETRA.Operations.ParameterCode.Sum];
								actTime = (int)hashtable [(byte)ALMETRA.Operations.ParameterCode.AwaitTime];

								roomUi.labelRoomName.text = roomName;
								roomUi.labelRoomOdd.text = beiShu + string.Empty;
								roomUi.labelManager.SetActive (true);

								dealGrid (cardsCount);
						}


						Dictionary<int, Hashtable> playerDatas = data.getEnum<Dictionary<int, Hashtable>> (ALMETRA.Operations.ParameterCode.PlayerData);
						Hashtable myData = playerDatas [myPlayer.UserId];
						int mseat = (int)myData [(byte)ALMETRA.Operations.ParameterCode.PlayerSeat];

						// The player keys are copied into a three-slot array, one per seat.
						int[] keys = new int[3];
						playerDatas.Keys.CopyTo (keys, 0);
				
						for (int i = 0; i < keys.Length; i++) {
								int key = keys [i];
								Hashtable hashtable = playerDatas [key];
								// The local player already has a frame and a playerDict entry from
								// state 0. Only the other players get frames, but piles and melds
								// are restored for all three.
								if (key != myPlayer.UserId) {
										int yseat = (int)hashtable [(byte)ALMETRA.Operations.ParameterCode.PlayerSeat];
										PlayerData player = new PlayerData ();
										player.UserId = key;
										PhotonData pdata = PhotonData.get (hashtable);
										player.parse (pdata);
										setSeat (mseat, yseat, player.UserId);
										roomUi.setInitPlayerFrame (player);
										playerDict.Add (player.UserId, player);
								}
					
								int score = (int)hashtable [(byte)ALMETRA.Operations.ParameterCode.Sum];
				
								ArrayList piles = (ArrayList)hashtable [(byte)ALMETRA.Operations.ParameterCode.FlipCards];
								roomUi.addCardPiles (key, piles);

								ArrayList actions = (ArrayList)hashtable [(byte)ALMETRA.Operations.ParameterCode.CardLists];
								// A score is shown only for players who already have melds.
								if (actions.Count > 0) {
										roomUi.setScore (key, true, score);
								}
				
								foreach (Hashtable actHashtable in actions) {
										// In this snapshot the action code of each meld is read
										// from the LastPutPlayer key. The grey and face-down rules
										// match EventConfirmAction.
										byte gameAction = (byte)actHashtable [(byte)ALMETRA.Operations.ParameterCode.LastPutPlayer];
										byte itemId = (byte)actHashtable [(byte)ALMETRA.Operations.ParameterCode.ItemList];
										ArrayList cardIds = (ArrayList)actHashtable [(byte)ALMETRA.Operations.ParameterCode.CardList];
										List<CardData> groupCards = new List<CardData> ();
										foreach (byte b in cardIds) {
												CardData card = new CardData ();
												card.id = b;
												card.gameAction = gameAction;
												card.isVerso = false;
												if (itemId == card.id && itemId != 0 && gameAction == (byte)eGameAction.Chi) {
														card.isGrey = true;
												}
												groupCards.Add (card);
										}

										switch (gameAction) {
										case (byte)eGameAction.Wei:
												foreach (CardData card in groupCards) {
														card.isVerso = true;
												}
												break;	

										case (byte)eGameAction.OldWei:
										case (byte)eGameAction.Ti:
												for (int j = 0; j < groupCards.Count - 1; j++) {
														CardData card = groupCards [j];
														card.isVerso = true;
												}
												break;
										}

										roomUi.addCardPrefab (key, groupCards, false);
								}
						}
		
						// The banker is marked once every seat has its frame.
						roomUi.setPFBanker (bankerNr, true);

						ArrayList handCardIds = data.getList (ALMETRA.Operations.ParameterCode.Cards);
		
						Deal1 (handCardIds);

						if (data.has (ALMETRA.Operations.ParameterCode.GameActionData)) {
								ArrayList datas = data.getList (ALMETRA.Operations.ParameterCode.GameActionData);
								showGameAction (datas);
						}
						
						// The card on display is placed straight at its play spot with no tween,
						// and only when both the card id and opType are non-zero.
						if (itemid != 0 && opType != 0) {
								CardData card = new CardData ();
								card.id = itemid;
								card.isVerso = false;
								GameObject cardObject = (GameObject)Instantiate (Resources.Load ("Prefabs/cardLongPrefab"));
								cardObject.transform.parent = roomUi.cardGrid;
								CardPrefab cardPrefab = cardObject.GetComponent<CardPrefab> ();
								cardPrefab.InitCard (card, 21, roomUi.payCardPos (actorNr), new Vector3 (1, 1, 1)); 
								cardPrefab.showLight (true);
								setCurActorNr (actorNr, cardPrefab);
						}

						nextState = 4;

						// A current actor of 0 leaves all timers hidden and play permission
						// unchanged.
						if (curActNr != 0) {
								roomUi.setShowTime (curActNr, actTime, true);
								isPayCard = curActNr == myPlayer.UserId;
								roomUi.slideOb.SetActive (isPayCard);
						}
				}

				void EventChat (PhotonData data)
				{
						int actorNr = data.getInt (ALMETRA.Operations.ParameterCode.ActorNr);
						Hashtable hashtable = data.getEnum<Hashtable> (ALMETRA.Operations.ParameterCode.Data);
						// Chat from ids not in playerDict is ignored. A text message (Age key)
						// shows a bubble and a log line with the sender's name in red. Otherwise
						// the Type key picks an emoticon.
						if (playerDict.ContainsKey (actorNr)) {
								if (hashtable.ContainsKey ((byte)ALMETRA.Operations.ParameterCode.Age)) {
										string msg = (string)hashtable [(byte)ALMETRA.Operations.ParameterCode.Age];
										roomUi.showTalkFrame (actorNr, msg);
										PlayerData player = playerDict [actorNr];
										msg = "[ff0000]" + player.NickName + ":[-]" + msg;
										roomUi.addTalkRecord (msg);
								} else if (hashtable.ContainsKey ((byte)ALMETRA.Operations.ParameterCode.Type)) {
										int lookId = (int)hashtable [(byte)ALMETRA.Operations.ParameterCode.Type];
										roomUi.showLookFrame (actorNr, lookId);
								}
						}
				}

				void EventUseAIStatus (PhotonData data)
				{
						// The AI button is shown exactly while the server reports AI play for this
						// player, and the hand is switched to match.
						bool isUseAI = data.getBool (ALMETRA.Operations.ParameterCode.IsUseAI);
						roomUi.buttonAndroid.SetActive (isUseAI);
						HandAi (isUseAI);
				}

				void eventMessage (PhotonData data)
				{
						string message = data.getString (ALMETRA.Operations.ParameterCode.Age);
						messageList.Add (message);
						// If a scroll is already running, its OnComplete chain will reach the new
						// message.
						if (!isPlayMessage) {
								playMessage ();
						}
				}
		
				/// <summary>
				/// Scrolls one queued message and calls itself from the tween callback until the
				/// queue is empty, then hides the label. The label moves from x 250 to -(width +
				/// 258) at 100 units per second. Example: width 200 gives a target of -458 and a
				/// 708-unit path, so the scroll lasts 7.08 seconds.
				/// </summary>
				void playMessage ()
				{
						isPlayMessage = false;
						if (messageList.Count > 0) {
								string message = messageList [0];
								roomUi.messageLabel.gameObject.SetActive (true);
								roomUi.messageLabel.transform.localPosition = new Vector3 (250, 0, 0);
								roomUi.messageLabel.text = message;
								// Removes the first matching string, which is the entry at index 0
								// just read.
								messageList.Remove (message);
								float x = roomUi.messageLabel.width + 258;
								float duration = (x + 250) * 5 / 500F;
								x = -x;
								HOTween.To (roomUi.messageLabel.transform, duration, new TweenParms ()
										.Prop ("localPosition", new Vector3 (x, 0, 0))
										.Ease (EaseType.Linear)
										.OnComplete (delegate() {
										playMessage ();
								})
								);
								isPlayMessage = true;
								roomUi.setMessageFront ();
						} else {
								roomUi.messageLabel.text = string.Empty;
								roomUi.messageLabel.gameObject.SetActive (false);
								roomUi.setMessageVerso ();
						}	
				}

				void cancelUseAI ()
				{
						GameClient.CancelUseAI ();
				}

				void actoinEat ()
				{
						// The eat options built by showGameAction are loaded into the first child
						// of eatCardGrid after it is cleared.
						Transform cardLists = roomUi.eatCardGrid.GetChild (0);
						EatCardListPrefab prefab = cardLists.GetComponent<EatCardListPrefab> ();
						prefab.clear ();
						prefab.setInit (eatCardList);
				}

				void actoinTouch ()
				{
						GameClient.ConfirmActoin ((byte)eGameAction.Peng, null);
				}

				void actoinWin ()
				{
						GameClient.ConfirmActoin ((byte)eGameAction.Hu, null);
				}

				void actoinGiveUp ()
				{
						GameClient.CancelAction (opCardCode);
				}
		
				/// <summary>
				/// Deactivating the parent also disables this panel, which runs OnDisable and
				/// removes the listeners.
				/// </summary>
				public void exit ()
				{
						roomUi.GameLobbyPanel.SetActive (true);
						transform.parent.gameObject.SetActive (false);
				}
		
				/// <summary>
				/// LeaveRoom is sent only when the local player is seated, and OpLeave then handles
				/// the reply. An unseated player goes straight to the lobby.
				/// </summary>
				void exitRoom ()
				{
						if (playerDict.ContainsKey (myPlayer.UserId)) {
								GameClient.LeaveRoom ();
						} else {
								exit ();
						}
				}

				void showGoodLuck ()
				{
						exitRoom ();
						roomUi.goodLuck.SetActive (true);
				}
		
				/// <summary>
				/// Resets the table after a round. A player with at least 300 gold is sent to state
				/// 1 to rejoin; a player with less is returned to the lobby.
				/// </summary>
				void again ()
				{
						helpMoney = -1;
						helpCount = -1;

						// The card on display is destroyed and cleared before the hand and players
						// are cleared.
						if (curCardPrefab != null) {
								Destroy (curCardPrefab.gameObject);
								setCurActorNr (0, null);
						}
						RemoveHandCardAll ();
						playerDict.Clear ();
						roomUi.clear (false);
						game.isCardSort = false;
				
						if (myPlayer.Gold >= 300) {
								nextState = 1;
				
						} else {
								exit ();
						}

						isBalance = false;
				}

				/// <summary>
				/// Keeps the gold amount and count from the event; nothing else happens until they
				/// are read elsewhere.
				/// </summary>
				void eventBrokeHelp (PhotonData data)
				{
						helpMoney = data.getInt (ALMETRA.Operations.ParameterCode.Gold);
						helpCount = data.getInt (ALMETRA.Operations.ParameterCode.Count2);
				}
		}
}
