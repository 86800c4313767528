/*
 * Binds one of a pair of vibration toggles to MyTools.isOnVibrate. The isOn toggle starts checked
 * when vibration is on and the other when it is off. Any change on either writes that toggle's own
 * isOn value.
 */
using System;
using garnotix.events;
using UnityEngine;

namespace com.spring.paohuzi
{
    public class VibrateManager : MonoBehaviour
    {
        private UIToggle mToggle;
        public Boolean isOn;
        void Awake()
        {
            mToggle = GetComponent<UIToggle>();
            if (isOn)
            {
                mToggle.value = MyTools.isOnVibrate;
            }
            else
            {
                mToggle.value = !MyTools.isOnVibrate;
            }

            EventDelegate.Add(mToggle.onChange, OnChange);
        }

        void OnChange()
        {
            MyTools.isOnVibrate = isOn;
        }
    }
}
