/*
 * Places an icon sprite beside a label, on the side chosen by style. setText updates the label and
 * runs show at once if the object is active, otherwise it schedules show. show unschedules itself,
 * so each request runs it once.
 */
using UnityEngine;
using Holoville.HOTween;
using garnotix.units;

namespace com.spring.paohuzi.effect
{
    public class ShiftingEffect : MonoBehaviour {
        private GameObject ob;
        public Style style;
        public UILabel label;
        public UISprite spriteOb;
        public void setText(string str) {
            label.text = str;
            if (gameObject.activeInHierarchy)
            {
                show();
            }
            else
            {
                GlobalManager.setTimeout(show, 1000);
            }
        }

        public void show() {
            if (ob == null)
            {
                ob = label.gameObject;
                // Only on the first show, the label is moved right by a quarter of the sprite's x
                // scale.
                ob.transform.localPosition = new Vector3(spriteOb.transform.localScale.x / 4, ob.transform.localPosition.y, ob.transform.localPosition.z);
            }
            // Half of each width plus a gap of 4: a 100-wide label and a 40-wide sprite give 74.
            // The widths are integers, so odd widths round down when halved.
            float x = (label.width / 2)+(spriteOb.width/2)+4;
            if (style == Style.Left)
            {
                spriteOb.transform.localPosition = new Vector3(-x, spriteOb.transform.localPosition.y, spriteOb.transform.localPosition.z);
            }
            else if (style == Style.Right)
            {
                spriteOb.transform.localPosition = new Vector3(x, spriteOb.transform.localPosition.y, spriteOb.transform.localPosition.z);
            }
            GlobalManager.removeTimeout(show);
        }

        public enum Style
        {
            /// <summary>
            /// None leaves the sprite where it is.
            /// </summary>
            None,
            Left,
            Right
        }
    }
}
