/*
 * Each time the left button is released while a card is selected, this casts a ray from the UI
 * camera up to 100 units. Hitting PlayColider plays the card, and hitting a CardPosition drops the
 * card there using the pointer height. Missing everything, or hitting anything else, sends the
 * card back. The selection is cleared afterwards.
 */
using UnityEngine;
using garnotix.units;
namespace com.spring.paohuzi
{
	public class PlayCardManage : MonoBehaviour {
		private  com.spring.paohuzi.socket.Game game;
		public RoomPanelOL roomPanelOL;

		private void Start() {
			game = com.spring.paohuzi.socket.Game.game;
		}

		private void Update() {
			if(!enabled) return;
			if (Input.GetMouseButtonUp (0)) {
				if(game.selectedCardPre != null)  {
					Ray ray = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					if (Physics.Raycast (ray, out hit, 100)) {
						CardPosition cp = hit.transform.gameObject.GetComponent<CardPosition>();
						LogManager.debug("点到物体名字=",hit.transform.name);
						if(hit.transform.name == "PlayColider") {
							roomPanelOL.payCard(game.selectedCardPre);
						} else 	if(cp!=null) {
							cp.hasAddCard(game.selectedCardPre,Input.mousePosition.y);
						} else {
							game.selectedCardPre.recoveryPos();
						}
					} else {
						game.selectedCardPre.recoveryPos();
					}
					game.checkedCard(null);
				}
			}
		}
	}
}
