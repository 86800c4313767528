/*
 * Fills one daily reward cell, where id 0 is labelled day 1. Cells before day start face-up and
 * later ones face-down. The cell at day is set face-down and then turned to the front, so with day
 * 2, ids 0 and 1 are up, 2 turns and 3 onward stay down.
 */
using UnityEngine;
using com.spring.paohuzi.effect;
namespace com.spring.paohuzi
{
	public class RewardItem : MonoBehaviour {
		public UILabel LabelMoney;
		public UILabel LabelDay;
		public TurnEffect turnEffect;

		public void setInit(string money,int id,int day ) {

			LabelMoney.text = money +"";
			LabelDay.text = "第"+(id+1)+"天";
			if(id < day) {
				turnEffect.setFront();
			} else if(id > day ){
				turnEffect.setVerso();
			} else {
				turnEffect.setVerso();
				turnEffect.turnFront();
			}
		}
	}
}
