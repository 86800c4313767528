using UnityEngine;
using Holoville.HOTween;

namespace com.spring.paohuzi.effect
{
	/// <summary>
	/// Card-back flip: shows front or verso at once, or flips to the front and then calls
	/// functionName on eventReceiver.
	/// </summary>
	public class TurnEffect : MonoBehaviour {
		public GameObject front;
		public GameObject verso;
		public GameObject eventReceiver;
		public string functionName;

		public void setFront() {
			show(true);
		}

		public void setVerso() {
			show(false);
		}

		/**
		 * 翻到正面: x缩到0, 换正面, 再放回1
		 */
		public void turnFront() {
			HOTween.Kill(transform);
			Vector3 s = transform.localScale;
			HOTween.To(transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(0, s.y, s.z)).OnComplete(halfTurn));
		}

		void halfTurn() {
			front.SetActive(true);
			verso.SetActive(false);
			Vector3 s = transform.localScale;
			HOTween.To(transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(1, s.y, s.z)).OnComplete(turnEnd));
		}

		void turnEnd() {
			// Read now, since callers set the receiver after starting the flip.
			if (eventReceiver != null) {
				eventReceiver.SendMessage(functionName);
			}
		}

		// A flip still running is stopped, so it cannot swap the side afterwards.
		void show(bool isFront) {
			HOTween.Kill(transform);
			Vector3 s = transform.localScale;
			transform.localScale = new Vector3(1, s.y, s.z);
			front.SetActive(isFront);
			verso.SetActive(!isFront);
		}
	}
}
