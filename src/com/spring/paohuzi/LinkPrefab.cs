/*
 * Shows a caption and, when clicked, opens the stored url with Application.OpenURL.
 */
using UnityEngine;

namespace com.spring.paohuzi
{
	public class LinkPrefab : MonoBehaviour {
		public UILabel label;
		private string url;

		public void  setInit(string lableStr,string urlText) {
			label.text = lableStr;
			url = urlText;
		}

		private void OnClick() {
			Application.OpenURL(url);
		}
	}
}
