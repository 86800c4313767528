/*
 * Shows system messages one at a time in a banner that slides down from its start height, queueing
 * any that arrive while one is visible. Each message stays for duration Update frames, then the
 * next queued one replaces it in place; once the queue is empty the banner slides back and
 * deactivates. The same Update opens a quit prompt on Escape.
 */
using garnotix.ui;
using garnotix.units;
using com.spring.paohuzi.socket;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

namespace com.spring.paohuzi
{
    public class SystemMessage : MonoBehaviour
    {
        public int duration = 400;
        private const int HEIGHT = 66;
        private int times;
        public UILabel textLabel;
        private List<string> messageList = new List<string>();
        private bool isShow;
        private float posY;
        void Start()
        {
            // Rest height converted to the banner's local space with the scene scale; FrameIn
            // drops HEIGHT below it and FrameOut returns to it.
            posY = transform.localPosition.y * Game.game.scaleScene / transform.parent.localScale.y;
        }

        public void addMessageList(string str)
        {
            if (isShow)
            {
                messageList.Add(str);
            }else{
                times = 0;
                textLabel.text = str;
                isShow = true;
                FrameIn();
            }
        }

        //显示动画
        void FrameIn()
        {
            HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(transform.localPosition.x, posY - HEIGHT, transform.localPosition.z)));
        }
        //缩回动画  
        void FrameOut()
        {
            HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(transform.localPosition.x, posY, transform.localPosition.z)).OnComplete(() =>
            {
                gameObject.SetActive(false);
            }));
        }
        void Update()
        {
            if (isShow)
            {
                // Counts frames, not seconds: at 60 fps the default 400 lasts about 6.7 s.
                if (++times > duration)
                {
                    times = 0;
                    if (messageList.Count > 0)
                    {
                        textLabel.text = messageList[0];
                        messageList.RemoveAt(0);
                    }else{
                        isShow = false;
                        FrameOut();
                    }
                }
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Game.game.choosePrompt(Game.game.messageDict[EM_MESSAGECODE.SYSTEM_CLOSE_APP], "exit",string.Empty, gameObject);
            }
        }

        void exit()
        {
            // Quits the application when the exit prompt is confirmed.
            Application.Quit();
        }
    }
}
