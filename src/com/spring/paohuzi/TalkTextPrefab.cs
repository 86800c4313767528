/*
 * Shows a chat bubble with the given text and hides it after duration through a GlobalManager
 * interval; a new show cancels the pending hide and starts it again.
 */
using garnotix.ui;
using garnotix.units;
using com.spring.paohuzi.socket;
using UnityEngine;

namespace com.spring.paohuzi
{
    public class TalkTextPrefab : MonoBehaviour
    {
        public int duration = 3000;
        public UILabel label;
        public UISprite background;
        private GameObject ob;
        private int count;
        private Vector3 mLocalPosition;
        public void show(string str)
        {
            GlobalManager.removeInterval(unShow);
            gameObject.SetActive(true);
            // The label's original local position is cached on the first show and restored on each
            // one.
            if (ob == null)
            {
                ob = label.gameObject;
                mLocalPosition = ob.transform.localPosition;
            }
            ob.transform.localPosition = mLocalPosition;

            label.text = str;
            // The background is the printed text size plus 70 by 40 of padding, so it must be
            // sized after the text is set.
            background.width = (int)label.printedSize.x + 70;
            background.height = (int)label.printedSize.y + 40;
            GlobalManager.setInterval(unShow, duration, 0);
        }

        public void unShow()
        {
            // Removes its own interval so the hide fires only once.
            GlobalManager.removeInterval(unShow);
            gameObject.SetActive(false);
        }
    }
}
