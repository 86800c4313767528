/*
 * Sends an emote when clicked. Ids of 100 and above need a VIP level above 0; otherwise the prompt
 * from messageDict 29 is shown. The picker ob closes in both cases.
 */
using UnityEngine;
using com.spring.paohuzi.socket;
namespace com.spring.paohuzi
{
	public class LookTalkPrefab : MonoBehaviour {
		public UISprite spriteLook;
		public UISpriteAnimation spriteAnimation;
		public int id;
		public GameObject ob;
		
		private void OnClick() {
			Game game = Game.game;
			if(game.myPlayer.VIP > 0|| id<100) {
				GameClient.RaiseChatFace(id);
			} else {
				game.commonPrompt(game.messageDict[29],"",null);
			}
			ob.SetActive(false);
		}
	}
}
