/*
 * Floats a label to a target position while fading it out, then destroys the object. setInit must
 * be called to fetch the label and start both tweens, which share duration so the move and the
 * fade end together.
 */
using UnityEngine;
using Holoville.HOTween.Plugins;
using Holoville.HOTween;
using Holoville.HOTween.Core;

namespace com.spring.paohuzi.effect
{
    public class TicketLabelEffect : MonoBehaviour
    {
        public Vector3 to;
        public float duration;
        private UILabel label;
        public void setInit(string str) {
            label = gameObject.GetComponent<UILabel>();
            label.text = str;
            HOTween.To(this.transform,duration,new TweenParms().Prop("localPosition",to));
            HOTween.To(label, duration, new TweenParms().Prop("color", new Color(1,1,1,0)).OnComplete(()=> {
                Destroy(gameObject);
                return;
            }));
        }

    }
}
