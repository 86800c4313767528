/*
 * Swaps a player's label between a name position at the origin and a money position 30 units
 * lower. While the effect is on, Update switches between the two with a half-second tween every
 * duration+1 frames. OnDisable resets the position and state.
 */
using UnityEngine;
using Holoville.HOTween.Plugins;
using Holoville.HOTween;
using Holoville.HOTween.Core;

namespace com.spring.paohuzi.effect
{
    public class PlayerNameEffect : MonoBehaviour
    {
        /// <summary>
        /// True after showMoney, so the next switch calls showName.
        /// </summary>
        private bool isName;
        private bool isEffect;
        public int duration = 400;
        private int times;
        public void OnAndOffEffect(bool isOn) {
            times = 0;
            isEffect = isOn;
        }

        public void showMoney() {
            HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, -30, 0)));
            isName = true;
        }
        public void showName() {
            HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", Vector3.zero));
            isName = false;
        }
        
        public void setName() {
            isName = false;
            transform.localPosition = Vector3.zero;
        }
		
		void Update ()
		{
            if (isEffect) {
                // With duration 400, the switch happens on the 401st frame after the counter was
                // reset.
                if ((++this.times) > duration) {
                    times = 0;
                    if (isName)
                    {
                        showName();
                    }
                    else {
                        showMoney();
                    }
                }
            }
		}
        void OnDisable() {
            // isName is left true with the label at the origin, so the first switch after
            // re-enabling tweens to where the label already is, and the visible move comes one
            // interval later.
            isName = true;
            isEffect = false;
            transform.localPosition = Vector3.zero;
            times = 0;
        }
    }
}
