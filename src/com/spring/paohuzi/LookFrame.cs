/*
 * Shows a chat emote for a limited time. Ids under 100 use a static sprite named by the id. Other
 * ids use an animated sprite whose frames take the id as prefix, starting at frame _01.
 */
using UnityEngine;
using garnotix.units;
namespace com.spring.paohuzi
{
	public class LookFrame : MonoBehaviour {
		public UISprite lookSprite;
		public UISprite lookVipSprite;
		public UISpriteAnimation lookVipSpriteAnimation;
		public int duration = 3000;

		public void init(int spriteId) {
			// Any pending hide is cancelled first, so a new emote gets the full duration again.
			GlobalManager.removeInterval (unShow);
			gameObject.SetActive (true);
			if (spriteId < 100) {
				lookSprite.gameObject.SetActive (true);
				lookVipSprite.gameObject.SetActive (false);
				lookSprite.spriteName = spriteId + "";
			} else {
				lookVipSprite.gameObject.SetActive (true);
				lookSprite.gameObject.SetActive (false);
				lookVipSprite.spriteName = spriteId + "_01";
				lookVipSpriteAnimation.namePrefix = spriteId + "";
				
			}
			GlobalManager.setInterval (unShow,duration,0);
		}
		
		public void unShow() {
			
			// Removing its own interval makes the hide run once.
			GlobalManager.removeInterval (unShow);
			gameObject.SetActive (false);
		}
	}
}
