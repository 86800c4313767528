/*
 * Displays one card and lets the player drag it. InitCard sets data, depth, position, scale and
 * visibility flags, and turns the collider on only for Wei cards. setPos records the resting
 * position that recoveryPos returns to. While the card is pressed, Update selects it through
 * game.checkedCard on mouse down, then follows the mouse at depth index 25. Clicking a face-down
 * Wei card reveals every card in cardPfbs, and they are turned face down again through a
 * GlobalManager interval of 3000.
 */
using UnityEngine;
using System.Collections.Generic;
using com.spring.paohuzi.socket;
using garnotix.units;
using com.spring.paohuzi.domain;

namespace com.spring.paohuzi
{
    /// <summary>
    /// 牌预设
    /// </summary>

	public class CardPrefab : MonoBehaviour {

		Vector2 curMousePosition = new Vector2 (0f, 0f);
		/// <summary>
		/// Resting position restored by recoveryPos; setPos and each mouse down overwrite it.
		/// </summary>
		Vector3 oldPosition = new Vector3 (0f, 0f, 0f);

		public UISprite versoGround; //背景

		public UISprite frontGround; //前景
	
		public UISprite number1; //左上角小数字

		public UISprite number2; //右下角大数字

		public CardData card;

		public GameObject lightOb;

		CardPosition cardPosition;

		/// <summary>
		/// Depth index saved by saveIndexer and reapplied by recoveryPos after a drag raised the
		/// card to 25.
		/// </summary>
		int indexer;

		bool isMouseDown;

		bool isClick;

		Game game;

		/// <summary>
		/// Group revealed and hidden together when a face-down Wei card is clicked; setCardList
		/// replaces it.
		/// </summary>
		List<CardPrefab> cardPfbs = new List<CardPrefab>();  //卡牌
		
		public void setCardList(List<CardPrefab> cardPfbs){
			this.cardPfbs = cardPfbs;
		}


		public void showVerso(bool isActive){
			versoGround.gameObject.SetActive (isActive);
		}

	public void showLight(bool isActive){
		lightOb.SetActive (isActive);
	}

		public void colliderEnabled(bool isEnabled){
			collider.enabled = isEnabled;
		}

		/// <summary>
		/// With isAlpha the card draws white at 30% opacity, otherwise opaque white. spriteColor
		/// keeps the current alpha, so spriteAlpha must run first, as it does in InitCard.
		/// </summary>
		public void spriteAlpha(bool isAlpha){
			Color c = new Color ();
			c.a = .3f;
			c.r = 1f;
			c.g = 1f;
			c.b = 1f;

			if (!isAlpha) {
				c = Color.white;
			}

			frontGround.color = c;
			number1.color = c;
			number2.color = c;
			versoGround.color = c;

		}


		/// <summary>
		/// Grey sets RGB to 0.8 while the alpha is copied from frontGround, so a see-through card
		/// stays see-through.
		/// </summary>
		public void spriteColor(bool isGrey){
			Color c1 = Color.white;
			c1.a = frontGround.color.a;
			if (isGrey) {
				c1.r = .8f;
				c1.g = .8f;
				c1.b = .8f;
			}
			
			frontGround.color = c1;
			number1.color = c1;
			number2.color = c1;
			versoGround.color = c1;
		}

	/// <summary>
	/// 初始化牌的8个功能,根据功能完成操作
	/// </summary>
	/// <param name="card" >牌数据</param>
	/// <param name="index">牌的排序</param>
	/// <param name="vPos">牌的位置</param>
	/// <param name="vScale">牌的大小</param>
    public void InitCard(CardData card,int index,Vector3 vPos,Vector3 vScale) {
		setCard (card);
		setIndexer (index);
		setPos (vPos);
		setScale (vScale);

		colliderEnabled (false);
		showVerso (card.isVerso);
		showLight(false);
		spriteAlpha (card.isAlpha);
		spriteColor (card.isGrey);

		// Only Wei cards take clicks, which OnClick uses to reveal them; Update's dragging skips
		// Wei cards.
		if (card.gameAction == (byte)eGameAction.Wei ) {
				colliderEnabled(true);
		}


	}

    /// <summary>
    /// 放置牌
    /// </summary>
    /// <param name="card">牌数据</param>
    public void setCard(CardData card)
    {
		this.card = card;
        //左上角小数组设置
		number1.spriteName = setNumberName(card.id);
        number1.MakePixelPerfect();

        //右下角小数组设置
		number2.spriteName = setNumberName(card.id);
        number2.MakePixelPerfect();
    }

    /// <summary>
    /// 设置层次
    /// </summary>
    /// <param name="index"></param>
	public void setIndexer(int index) {
        // Each card takes four depth steps: the front at 4 * index, the numbers one above it and
        // the back two above, so an active back covers the face. Index 5 gives depths 20, 21, 21
        // and 22.
        frontGround.depth = index * 4;
        number1.depth = index * 4 + 1;
        number2.depth = index * 4 + 1;
        versoGround.depth = index * 4 + 2;
    }

    /// <summary>
    /// 存储层次,主要为调整位置的时候使用,长 default:5 没停留
    /// </summary>
    /// <param name="index"></param>
	public void saveIndexer(int index) {
		indexer = index;
    }

    /// <summary>
    /// 设置牌位置
    /// </summary>
    /// <param name="vPos"></param>
    public void setPos(Vector3 vPos)
    {
        transform.localPosition = vPos;
		// The new place becomes the resting position, so a later refused drop returns here.
		oldPosition = transform.localPosition;

    }


    /// <summary>
    /// 设置牌缩放
    /// </summary>
    /// <param name="vScale"></param>
    public void setScale(Vector3 vScale) {
        transform.localScale = vScale;
    }

	/// <summary>
	///恢复该牌的位置
	/// </summary>
    public void recoveryPos()
    {
		transform.localPosition = oldPosition;
		setIndexer (indexer);
    }



    /// <summary>
    /// 牌添加位置
    /// </summary>
    /// <param name="cp"></param>
	public void addCardPosition(CardPosition cp){
		cardPosition = cp;
	}

    /// <summary>
    /// 从该牌位置上移除
    /// </summary>
	public void reMoverCardPosition() {
		if (cardPosition != null) {
				cardPosition.reMoveCardPrefab(this);
		}
	}


	void Start () {        
		game = Game.game;
	}
	

	void Update () {

			// Releasing anywhere ends following the mouse, even off the card.
			if (Input.GetMouseButtonUp (0)) {
					isMouseDown = false;
			}

			// isClick is true while OnPress reports this card held. On the frame of the press the
			// card is selected and its position saved.
			if (isClick&&card.gameAction != (byte)eGameAction.Wei) {
					if (Input.GetMouseButtonDown (0)) {
							isMouseDown = true;
						game.checkedCard (this);
						oldPosition = transform.localPosition;

					}

					if (isMouseDown) {
							// Depth index 25 draws the dragged card above column cards, which use
							// indexes of 5 or less.
							setIndexer (25);
							curMousePosition = convertMousePosition (Input.mousePosition);
							transform.localPosition = new Vector3 (curMousePosition.x, curMousePosition.y, transform.localPosition.z);
					}
			}
	}

	void OnPress(bool isPressed) {
			if (isPressed) {
					isClick = true;
			} else {
					isClick = false;
			}
	}

	void OnClick(){
		// Reveals the whole cardPfbs group only when this card is a face-down Wei card; turnVerso
		// turns them face down again.
		if (card.gameAction == (byte)eGameAction.Wei && card.isVerso) {
			foreach (CardPrefab c  in cardPfbs) {
				c.showVerso(false);
			}
			GlobalManager.setInterval (turnVerso, 3000);
		}
	}



	void OnDestroy(){
		// Removes the pending interval so turnVerso is not called for a destroyed card.
		GlobalManager.removeInterval (turnVerso);
	}

	void turnVerso(){
		if (card.gameAction == (byte)eGameAction.Wei) {
			foreach (CardPrefab c  in cardPfbs) {
				c.showVerso(true);
			}
		}
		// Removing itself makes the interval fire only once.
		GlobalManager.removeInterval (turnVerso);
	}

    /// <summary>
    /// 判断后缀短名称
    /// </summary>
    /// <param name="id">id</param>
    string setNumberName(int id)
    {
		// Builds the sprite name from the second digit of the id plus _0 below 50 or _1 from 50
		// upward, so 23 gives 3_0 and 57 gives 7_1. Every id under 10 maps to 0_1.
		if (id >= 10) {
			string numberStr = id + "";
			string n = numberStr.Substring (1, 1);
			numberStr = "_0";
			if (id >= 50) {
				numberStr = "_1";
			}

			return (n + numberStr);
				
		} else {
			return "0_1";
		}

    }

    /// <summary>
    /// 转换鼠标位置为UI下位置
    /// </summary>
    /// <param name="MouseVector">鼠标位置</param>
    /// <returns></returns>
    Vector2 convertMousePosition(Vector2 MouseVector)
    {
        Vector2 v = new Vector2();

        float wPos = Screen.width / 2;
        float hPos = Screen.height / 2;

        // Offsets from the screen centre divided by game.scaleScene give UI coordinates. On a
        // 1280x720 screen with scale 1, the mouse at (740, 360) maps to (100, 0).
        v.x = (MouseVector.x - wPos) / game.scaleScene;
        v.y = (MouseVector.y - hPos) / game.scaleScene;



        return v;
    }
}
}
