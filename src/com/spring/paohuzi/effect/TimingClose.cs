/*
 * Hides its GameObject after it has been active for duration+1 frames; with duration 100 that is
 * the 101st Update. OnEnable resets the counter, so each activation gets the full interval.
 */
using UnityEngine;
using Holoville.HOTween.Plugins;

namespace com.spring.paohuzi.effect
{
    public class TimingClose : MonoBehaviour {

        public int duration = 100;
        private int times;

        void OnEnable()
        {
            times = 0;
        }
        // Update is called once per frame
        void Update()
        {
            if ((++this.times) > duration)
            {
                times = 0;
                gameObject.SetActive(false);
            }
        }
        void OnDisable() {
            times = 0;
            gameObject.SetActive(false);
        }
    }
}
