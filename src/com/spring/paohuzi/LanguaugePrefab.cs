/*
 * A click sends the preset talkText as chat through GameClient and then hides ob.
 */
using UnityEngine;
using com.spring.paohuzi.socket;
namespace com.spring.paohuzi
{
	public class LanguaugePrefab : MonoBehaviour {
		public string talkText;
		public GameObject ob;

		private void OnClick() {
			GameClient.RaiseChatText(talkText);
			ob.SetActive(false);
		}
	}
}
