/*
 * Keeps a row of toggles in step with a centring scroll view. toggleList and transformList are
 * parallel by index, so transformList needs at least as many entries as toggleList. When a drag
 * ends, the toggle for the centred child is switched on, and switching a toggle on centres its
 * child.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.spring.paohuzi.effect
{
    public class CenterOnClick : MonoBehaviour
    {
        public UICenterOnChild center;
        public List<UIToggle> toggleList;
        public List<Transform> transformList;
        public UIScrollView mScrollView;
        void OnEnable()
        {
            mScrollView.onDragFinished = OnDragFinished;
            if (toggleList.Count > 0)
            {
                foreach (UIToggle toggle in toggleList)
                {
                    EventDelegate.Add(toggle.onChange, OnChange);
                }
            }
        }
        private void OnDragFinished()
        {
            center.Recenter();
            for (int i = 0; i < toggleList.Count; i++)
            {
                Transform trans = transformList[i];
                if (center.centeredObject == trans.gameObject)
                {
                    UIToggle toggle = toggleList[i];
                    // Setting value fires the toggle's onChange, which reaches OnChange and
                    // centres on this same transform.
                    toggle.value = true;
                }
            }
        }

        private void OnChange()
        {
            // The handlers stay attached to the toggles, so this check ignores changes while the
            // component is disabled.
            if (enabled)
            {
                for (int i = 0; i < toggleList.Count; i++)
                {
                    UIToggle toggle = toggleList[i];
                    Transform trans = transformList[i];
                    if (toggle.value)
                    {
                        center.CenterOn(trans);
                    }
                }
            }
        }
    }
}
