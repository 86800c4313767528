/*
 * Shows a left and a right avatar for one group in the head-choosing panel and keeps the selection
 * in ChooseHeadPanel. curHeadId and curChoose hold the picked avatar, which is drawn at 0.6 scale
 * while the others stay at 0.5. init loads both textures, restores the highlight if the panel's
 * current id belongs to this pair, greys the pair when it is inactive and shows a VIP badge when
 * needed.
 */
using UnityEngine;
namespace com.spring.paohuzi
{
	public class HeadPrefabs : MonoBehaviour {
		public UITexture manTexture;
		public UITexture womanTexture;
		public GameObject leftOb;
		public GameObject rightOb;
		public UISprite vipSprite;
		public int shopId;
		private int leftId;
		private int rightId;
		private ChooseHeadPanel headPanel;

		public void init(int gtoupid,bool isVip,ChooseHeadPanel headPanel,bool isActive) {
			this.headPanel = headPanel;
			// Ids come from the group number. Group 1 gives left 2 and right 3; with isVip it
			// gives left 103, right 104 and badge vip_2. shopId is the group plus 2.
			shopId = gtoupid+2;
			leftId = gtoupid*2;
			if(isVip) {
				leftId+=101;
			}
			rightId  = leftId+1;
			manTexture.mainTexture = Resources.Load("Textures/head/"+leftId) as Texture;
			womanTexture.mainTexture = Resources.Load("Textures/head/"+rightId) as Texture;
			setChoose();
			setTextureActive(isActive);
			/// VIP头像
			if(isVip) {
				vipSprite.spriteName="vip_"+(gtoupid+1);
				NGUITools.SetActive(vipSprite.gameObject,true);
			} else {
				NGUITools.SetActive(vipSprite.gameObject,false);
			}
		}
		
		public void setTextureActive(bool isActive) {
			if(isActive) {
				manTexture.color = Color.white;
				womanTexture.color = Color.white;
			} else {
				manTexture.color = Color.gray;
				womanTexture.color = Color.gray;
			}
		}
		
		public void setChoose() {
			leftOb.transform.localScale = new Vector3(0.5f,0.5f,1);
			rightOb.transform.localScale = new Vector3(0.5f,0.5f,1);
			if(headPanel.curHeadId ==leftId) {
				leftOb.transform.localScale = new Vector3(0.6f,0.6f,1);
				headPanel.curChoose  = leftOb;
				headPanel.curHeadId = leftId;
			} else if(headPanel.curHeadId == rightId) {
				rightOb.transform.localScale =new Vector3(0.6f,0.6f,1);
				headPanel.curChoose  = rightOb;
				headPanel.curHeadId = rightId;
			}
		}
		
		private void chooseLeft() {
			// This needs the panel to already have a curChoose. The previous pick shrinks before
			// this one grows.
			headPanel.curChoose.transform.localScale = new Vector3(0.5f,0.5f,1);
			leftOb.transform.localScale = new Vector3(0.6f,0.6f,1);
			headPanel.curChoose  = leftOb;
			headPanel.curHeadId = leftId;
			headPanel.shopId = shopId;
		}
		
		private void chooseRight() {
			headPanel.curChoose.transform.localScale = new Vector3(0.5f,0.5f,1);
			rightOb.transform.localScale =new Vector3(0.6f,0.6f,1);
			headPanel.curChoose  = rightOb;
			headPanel.curHeadId = rightId;
			headPanel.shopId = shopId;
		}
	}
}
