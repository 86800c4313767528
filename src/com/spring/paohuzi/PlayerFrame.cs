/*
 * Drives one player's seat: profile labels kept in step with a PlayerData listener, a turn
 * countdown, the banker marker, score text, chat and emote bubbles, the hand columns and the
 * discard pile. Start must run before Init or clear. It creates cardPfbList, caches the hand
 * grid's cell size and the score template, then removes the UIGrid. Init clears the seat, moves
 * the listener to the new player and fills the labels at once; setVerso clears the seat and turns
 * it face-down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.spring.paohuzi.domain;
using com.spring.paohuzi.effect;
using garnotix.units;
using Holoville.HOTween;
namespace com.spring.paohuzi
{
	public class PlayerFrame : MonoBehaviour {
		public GameObject clockOb;
		public GameObject bankerOb;
		public GameObject info;
		public GameObject payCardPos;
		public GameObject spriteVipDesktop;
		public Transform playcardTransform;
		public Transform cardPile;
		public UITexture head;
		public UILabel nameLabel;
		public UILabel timeLabel;
		public UILabel LabelScore;
		public UILabel Labelvip;
		public PlayerNameEffect playerNameEffect;
		public TurnEffect turnEffect;
		public ShiftingEffect shiftingEffect;
		/// <summary>
		/// Each entry is one hand column of card prefabs, in the order the columns were added.
		/// </summary>
		public List<List<CardPrefab>> cardPfbList;
		public LookFrame lookFrame;
		public TalkTextPrefab talkTextPrefab;
		public byte gameAction;
		public bool isLeft;
		private float gridWidht;
		private float gridHeight;
		private int playTime;
		/// <summary>
		/// The score label's text as read in Start, used as the template that setScore inserts the
		/// number into.
		/// </summary>
		private string scoreStr;

		public UILabel CharmLabel;
		public UILabel CouponLabel;
		public UILabel DiamondLabel;
		public UILabel LvLabel;
		public UILabel MoneyLabel;
		public UILabel NameLabel;
		public UILabel PrestigeLabel;
		public UILabel WinningLabel;
		public UILabel WinLabel;
		public UILabel LostLabel;
		public UISprite DanSprite;
		public UISprite VipSprite;
		public GameObject woManOb;
		public GameObject manOb;
		private PlayerData player;
		public GameObject InformationOb1;
		public GameObject InformationOb2;
		public GameObject InformationOb3;
		public void Init(PlayerData player) {
			clear();
			this.player=player;
			showInfo(true);
			turnEffect.turnFront();
			PlayerUpDate ();
			// The listener is added after the immediate update. Because Init starts with clear,
			// the previous player's listener is removed before a new player is bound.
			player.addListener (PlayerUpDate);
		} 

		/**
		 * 设置反牌
		 */
		public void setVerso() {
			turnEffect.setVerso();
			clear();
			showInfo(false);
		}
		/**
		 * 抹除操作
		 */
		public void clear() {
			if(player !=null) {
				player.removeListener(PlayerUpDate);
			}
			cardPfbList.Clear();
			isBanker(false);
			unShowClock();
			setScore(false,0);
			playerNameEffect.setName();
			playerNameEffect.OnAndOffEffect(false);
			clearPlaycardTransform();
			//清除牌桌上的牌
			for(int i = 0;i<cardPile.childCount;++i) {
				Destroy(cardPile.GetChild(i).gameObject);
			}
			talkTextPrefab.unShow();
			lookFrame.unShow();
			InformationOb1.SetActive(false);
		}
		/**
		 * 添加牌桌上的牌
		 */
		public void addCardPile(CardPrefab cardPrefab) {
			// Six cards per row, 24 apart, with rows 37 lower. childCount is read before the card
			// is parented, so it is the new card's index. Index 7 lands in column 1, row 1: x 24
			// on a left seat, x 96 on a right seat, y -37.
			float nx = 0;
			if (isLeft)
				nx = cardPile.childCount % 6 * 24;
			else
				nx = (5 - cardPile.childCount % 6) * 24;
			float ny = cardPile.childCount / 6 * -37;
			cardPrefab.setIndexer(1);
			cardPrefab.transform.parent = cardPile;
			// Position and scale tween over 0.5. When the scale tween ends, changeCardPrefab
			// replaces this prefab with a fresh one.
			HOTween.To(cardPrefab.transform,0.5f,new TweenParms().Prop("localPosition",new Vector3(nx,ny,1)));
			HOTween.To(cardPrefab.transform,0.5f,new TweenParms().Prop("localScale",new Vector3(0.25f , 0.25f , 1)).OnComplete(changeCardPrefab,cardPrefab));
		}

		/**
		 * 添加收索牌
		 */
		public void addCardPiles(ArrayList banCardIds) {
			// Uses the same grid as addCardPile, but creates the cards in place at 0.3 scale with
			// no animation.
			foreach(byte cardId in banCardIds) {
				float nx = 0;
				if (isLeft)
					nx = cardPile.childCount % 6 * 24;
				else
					nx = (5 - cardPile.childCount % 6) * 24;
				float ny = cardPile.childCount / 6 * -37;
				CardData card = new CardData();
				card.id = cardId;
			
				GameObject go = (GameObject)Instantiate (Resources.Load ("Prefabs/cardPrefab"));
				go.transform.parent = cardPile;
				CardPrefab cardPrt = go.GetComponent<CardPrefab> ();
				cardPrt.InitCard (card, 1, new Vector3 (nx, ny, 1), new Vector3 (0.3f , 0.3f , 1));
			}
		}

		/**
		 * 添加手牌
		 * 先添加一个子集添加到父集列中，从手牌端下触动牌后拿到这个List，获取相同的个数获取到相反的card，替表到手牌上
		 */
		public void addCardPrefab(List<CardData> cards,bool isThere) {
			// A new column at x equal to the cell width times the number of existing columns. It
			// is filled upward by ascending type from 0 to 19, and lower cards get a higher depth,
			// 4 minus their index.
			if(!isThere) {
				List<CardPrefab> cardPreList = new List<CardPrefab> ();
				int j =0;
				for (int i=0; i<20;++i) {
					for(int k=0;k<cards.Count;++k) {
						CardData card = cards[k];
						if(card.type == i) {
							GameObject go = (GameObject)Instantiate (Resources.Load ("Prefabs/cardPrefab"));
							go.transform.parent = playcardTransform;
							CardPrefab cardPrt = go.GetComponent<CardPrefab> ();
							cardPrt.InitCard (card, 4-j, new Vector3 (gridWidht*cardPfbList.Count, gridHeight * j, 0), new Vector3 (0.4f , 0.4f , 1));
							cardPrt.setCardList(cardPreList);
							cardPreList.Add(cardPrt);
							j++;
						}
					}
				}

				cardPfbList.Add(cardPreList);
			} else {
				List<CardPrefab> thereCardPre = new List<CardPrefab> ();
				List<CardPrefab> emptyCardPre= new List<CardPrefab> ();
				float x = 0;
				bool isFined = false;
				//先检查有没有相同的牌集合
				for(int j=0;j<cardPfbList.Count;++j) {
					List<CardPrefab> cardPres = cardPfbList[j];
					for(int i=0;i<cardPres.Count;++i) {
						CardPrefab cardPre = cardPres[i];
						if(cardPre.card.id ==0) {
							emptyCardPre = cardPres;
							x = cardPre.transform.localPosition.x;
						}
						foreach(CardData cardData in cards) {
							if(cardPre.card.id ==cardData.id) {
								x = cardPre.transform.localPosition.x;
								thereCardPre = cardPres;
								isFined = true;
								break;
							}
						}
						if(isFined) break;
					}
					if(isFined) break;
				}
				//有相同的牌集合添加下一个,没有先请空
				if(thereCardPre.Count == 0) {
					for(int k = 0;k<cards.Count;++k) {
						CardData card = cards[k];
						if(k <emptyCardPre.Count) {
							CardPrefab cardPre = emptyCardPre[k];
							cardPre.InitCard (card, 4-k, new Vector3 (x, gridHeight*k, 0), new Vector3 (0.4f , 0.4f , 1));
						} else {
							GameObject go = (GameObject)Instantiate (Resources.Load ("Prefabs/cardPrefab"));
							go.transform.parent = playcardTransform;
							CardPrefab cardPrt = go.GetComponent<CardPrefab> ();
							cardPrt.InitCard (card,4-k, new Vector3 (x, gridHeight * k, 0), new Vector3 (0.4f , 0.4f , 1));
							emptyCardPre.Add(cardPrt);
						}
					}
						
				} else {
					for(int k =0;k<cards.Count;k++) {
						CardData card  = cards[k];
						bool isAndHas = true;
						foreach(CardPrefab cardPrab in thereCardPre) {
							if(card.id == cardPrab.card.id) {
								cardPrab.InitCard (card, 4-k,new Vector3 (x,gridHeight*k, 0), new Vector3 (0.4f , 0.4f , 1));
								isAndHas = false;
								break;
							}
						}
						if(isAndHas) {
							GameObject go = (GameObject)Instantiate (Resources.Load ("Prefabs/cardPrefab"));
							go.transform.parent = playcardTransform;
							CardPrefab cardPrt = go.GetComponent<CardPrefab> ();
							cardPrt.InitCard (card, 4-k, new Vector3 (x, gridHeight * k, 0), new Vector3 (0.4f , 0.4f , 1));
							thereCardPre.Add(cardPrt);
						}
					}
				}
			}
		}

		/**
		 * 设置显示分数
		 */
		public void setScore(bool isShow,int score) {		
			// Puts the score after the template's first two characters in the default colour and
			// wraps the text on each side in the 00c0ff colour tag. A template "AB:" with 12 gives
			// [00c0ff]AB[-]12[00c0ff]:[-][-]. The template needs at least two characters.
			LabelScore.text = "[00c0ff]"+scoreStr.Insert(2,"[-]"+score+"[00c0ff]")+"[-]";
			LabelScore.gameObject.SetActive(isShow);
		}

		/**
		 *显示计时器 
		 */
		public void setShowClock(int timer) {
			playTime = timer;
			// Calling setTime once here shows the first value without waiting for a tick.
			// unShowClock removes the interval.
			setTime();
			clockOb.SetActive(true);
			GlobalManager.setInterval(setTime,1000,timer);
		}
		/**
		 * 取消计时器
		 */
		public void unShowClock() {
			clockOb.SetActive(false);
			GlobalManager.removeInterval(setTime);
		}

		/**
		 * 设置头像碰撞器
		 */
		public void setHeadBoxCollider(bool isOpen) {
			BoxCollider box= head.GetComponent<BoxCollider>();
			box.enabled = isOpen;
		}
		/**
		 * 设置庄家名牌
		 */
		public void isBanker(bool isShow) {
			bankerOb.SetActive(isShow);
		}
		/**
		 * 打聊天
		 */
		public void showTalk(string str) {
			// Chat text and emote never show together; showing one hides the other.
			talkTextPrefab.show(str);
			lookFrame.unShow();
		}
		/**
		 * 打聊天表情
		 */
		public void showLook(int id) {
			talkTextPrefab.unShow();
			lookFrame.init(id);
		}
		private void Start() {
			cardPfbList = new List<List<CardPrefab>>();
			UIGrid grid = playcardTransform.GetComponent<UIGrid>();
			 gridWidht = grid.cellWidth;
			 gridHeight = grid.cellHeight;
			scoreStr = LabelScore.text;
			// Removing the UIGrid after reading its cell sizes keeps it from re-laying out the
			// children that addCardPrefab places by hand.
			Destroy(grid);
		}
		/**
		 * 清除牌桌上的牌
		 */
		private void clearPlaycardTransform() {
			for(int i=playcardTransform.childCount-1;i>=0;--i) {
				Transform tran = playcardTransform.GetChild(i);
				Destroy(tran.gameObject);
			}
		}
		
		/**
		 * 设置倒计时
		 */
		private void setTime() {
			// Shows playTime and then counts it down. From 15 the label reads 15, 14 and so on.
			// Values 4 to 0 turn red, play the tick sound and start the clock's rotation. The next
			// tick after 0 finds -1, shows 0 and stops the clock.
			if(playTime < 0) {
				playTime = 0;
				unShowClock();
			} else if(playTime<5) {
				MyTools.PlaySound("Audio/sound/time",1f,1f);
				TweenRotation tweenRotation = clockOb.GetComponent<TweenRotation>();
				tweenRotation.enabled =true;
				timeLabel.color = Color.red;
			} else {
				TweenRotation tweenRotation = clockOb.GetComponent<TweenRotation>();
				tweenRotation.enabled = false;
				// Resets any rotation left by the warning tween.
				clockOb.transform.eulerAngles =Vector3.zero;
				timeLabel.color =Color.black;
			}
			timeLabel.text = ""+playTime;
			playTime--;
		}

		/**
		 * 设置玩家名
		 */
		private void setName(string text) {
			nameLabel.text = text;
		}
		/**
		 * 设置玩家钱
		 */
		private void setGold(long gold) {
			shiftingEffect.setText(""+gold);
		}
		/**
		 * 展示玩家详细信息
		 */
		private void unShowInfo() {
			// Despite its name, this activates info; showInfo points the turn effect at it.
			info.SetActive(true);
		}

		/**
		 * 设置头像
		 */
		private void setHead(byte id) {
			head.mainTexture = Resources.Load("Textures/head/"+id) as Texture;
		}
		/**
		 * 设置是否展示玩家信息
		 */
		private void showInfo(bool isShow) {

			if(isShow) {
				// The callback is rewired only while info is hidden, so a panel already showing is
				// not turned again.
				if(!info.activeInHierarchy) {
					turnEffect.turnFront();
					turnEffect.eventReceiver = this.gameObject;
					turnEffect.functionName = "unShowInfo";
				}
			}else {
				turnEffect.setVerso();
				info.SetActive(false);
			}
		}

		/**
		 * 牌桌子的牌生成后取消，生成新的牌产生移动的效果
		 */
		private void changeCardPrefab(TweenEvent e) {
			// parms[0] is the prefab passed to OnComplete in addCardPile. The replacement keeps
			// its final position but uses scale 0.3 and depth 1, not the 0.25 scale the tween
			// ended at.
			CardPrefab cardPrefab = (CardPrefab)e.parms[0];
			CardData card = cardPrefab.card;
			GameObject go = (GameObject)Instantiate (Resources.Load ("Prefabs/cardPrefab"));
			go.transform.parent = cardPile;
			CardPrefab cardPrt = go.GetComponent<CardPrefab> ();
			cardPrt.InitCard (card, 1, new Vector3 (cardPrefab.transform.localPosition.x, cardPrefab.transform.localPosition.y, 1), new Vector3 (0.3f , 0.3f , 1));
			Destroy(cardPrefab.gameObject);
		}
		/**
		 * 设置玩家信息
		 */
		private void PlayerUpDate() {
			setGold(player.Gold);
			setHead(player.Avatar);
			setName(player.NickName);
			// Sex 1 shows the female marker and 0 the male one; any other value hides both.
			woManOb.SetActive(player.Sex == 1);
			manOb.SetActive(player.Sex == 0);
			CharmLabel.text = player.Charm+"";
			CouponLabel.text = player.Coupon+"";
			DiamondLabel.text = player.Diamond+"";
			LvLabel.text = player.Grade+"";
			MoneyLabel.text = player.Gold+"";
			NameLabel.text = player.NickName;
			WinLabel.text = player.Win+"";
			LostLabel.text = player.Lost+"";
			PrestigeLabel.text = player.Prestige+"";
			/*段位！！！*/
			DanSprite.spriteName = "Dan_"+player.stageId;
			// The win rate is a truncated whole percent, so 3 wins and 1 loss give 75%. With no
			// games played it is 0%.
			int winRate =100;
			if((player.Win+player.Lost) > 0){
				winRate = player.Win*100/(player.Win+player.Lost);
			}
			if(player.Win==0 && player.Lost==0){
				winRate = 0;
			}
			WinningLabel.text = winRate+"%";
			// A VIP level above 0 shows badge vip_N, the desktop mark and the level number;
			// otherwise all three are hidden.
			if(player.VIP >0){
				VipSprite.gameObject.SetActive(true);
				VipSprite.spriteName = "vip_"+player.VIP;
				spriteVipDesktop.SetActive(true);
				Labelvip.text = player.VIP+"";
			}else{
				VipSprite.gameObject.SetActive(false);
				spriteVipDesktop.gameObject.SetActive(false);
				Labelvip.text = "";
			}
		}

		public void showInformation () {
			// Toggles panel 1; opening it also hides panels 2 and 3.
			if(InformationOb1.activeInHierarchy) {
				InformationOb1.SetActive(false);
			} else {
				InformationOb1.SetActive(true);
				InformationOb2.SetActive(false);
				InformationOb3.SetActive(false);
			}
		}
	}
}
