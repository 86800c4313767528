/*
 * Drives the in-room task drawer that slides in from the left screen edge, shows the current
 * type-1 task with its reward, and runs an online-time treasure box countdown. OnEnable subscribes
 * to the FindReward and GetReward replies and to quest, deal, settlement and reconnect events, and
 * OnDisable undoes this, stops the timer and snaps the drawer off screen. A deal or reconnect
 * event requests FindReward and sets isShow, so the reply slides the drawer in, and the reply's
 * time value picks one of four box states. setTime counts onlineTime down to the claimable state,
 * where sendGetReward sends one claim.
 */
using UnityEngine;
using com.spring.paohuzi.socket;
using ALMETRA;
using ALMETRA.Operations;
using System.Collections;
using garnotix.units;
using com.spring.paohuzi.domain;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using SimpleJSON;

//进入房间 任务功能
namespace com.spring.paohuzi
{
    public class RoomTask : MonoBehaviour
    {
        public UILabel taskLabel;//任务内容
        public UILabel timeLabel;//宝箱开启时间
        public UILabel taskRewardLabel;//显示任务奖励数量
        public UILabel outLabel;//抽屉里面的message

        /// <summary>
        /// Scaled by localScale.x in Start; stratX sits this far left of endX.
        /// </summary>
        private float WIDTH = 332;//缩回的宽度
        /// <summary>
        /// Also scaled in Start; the hidden position is this far left of stratX.
        /// </summary>
        private float width1 = 45;//正常状态下的宽度
        /// <summary>
        /// Resting x when the drawer is collapsed; showFrame and TaskFrameIn tween here.
        /// </summary>
        private float stratX;//开始X
        /// <summary>
        /// Fully open x, the left screen edge in local units; TaskFrameOut tweens here.
        /// </summary>
        private float endX;//结束X
        /// <summary>
        /// Seconds left on the box countdown; -1 means the box is already opened and 0 means the
        /// reward can be claimed.
        /// </summary>
        private int onlineTime;//在线倒计时

        public GameObject lightBox;
        public GameObject openBox;
        public GameObject closseBox;
        public GameObject RewardFinsh;
        public GameObject RewardBox;

        public GameObject ButtonBack;
        public GameObject ButtonOut;

        public GameObject SpriteDiamond;//任务钻石
        public GameObject SpriteDticket;//任务参赛券
        public GameObject SpriteGold;//任务金币


        private GameObject effectOB;//特效动画
        public Transform topPanel;//父物体

        private TaskData curTask;//任务

        /// <summary>
        /// Set by deal and reconnect events so that the next successful FindReward reply slides the
        /// drawer in once.
        /// </summary>
        private bool isShow;
        /// <summary>
        /// True only while the reward is claimable; sendGetReward clears it so one tap sends one
        /// GetReward.
        /// </summary>
        private bool isSend;
        /// <summary>
        /// Set after a successful claim so the next setTime tick swaps the 3 s interval back to 1
        /// s.
        /// </summary>
        private bool isOpenBox;//记录是否已打开宝箱
        //初始化

        void Start()
        {
            // With a 1280 px wide screen and scale 1: endX = -640, WIDTH stays 332, stratX = -972,
            // and the drawer starts at -972 - 45 = -1017, fully hidden.
            endX = -Screen.width / 2;
            WIDTH = WIDTH * transform.localScale.x;
            width1 = width1 * transform.localScale.x;
            stratX = endX - WIDTH;
            transform.localPosition = new Vector3(stratX - width1, transform.localPosition.y, transform.localPosition.z);
        }


        void OnEnable()
        {
            // Clears task and box text and the reward icons before listening, so values from an
            // earlier showing are not left on screen.
            taskLabel.text = string.Empty;
            timeLabel.text = string.Empty;
            taskRewardLabel.text = string.Empty;

            SpriteDiamond.SetActive(false);
            SpriteDticket.SetActive(false);
            SpriteGold.SetActive(false);



            PhotonClient.addOpListener(OperationCode.FindReward, FindReward);
            PhotonClient.addOpListener(OperationCode.GetReward, GetReward);
            PhotonClient.addEvtListener(EventCode.QuestChanged, EventQuestChanged);
            PhotonClient.addEvtListener(EventCode.DealCard, EventDealCard);
            PhotonClient.addEvtListener(EventCode.SettleAccount, EventSettleAccount);
            PhotonClient.addEvtListener(EventCode.Reconnect, EventReconnect);
            isShow = false;
            isOpenBox = false;

        }

        void OnDisable()
        {
            PhotonClient.removeEvtListener(EventCode.QuestChanged, EventQuestChanged);
            PhotonClient.removeEvtListener(EventCode.DealCard, EventDealCard);
            PhotonClient.removeEvtListener(EventCode.SettleAccount, EventSettleAccount);
            PhotonClient.removeEvtListener(EventCode.Reconnect, EventReconnect);

            PhotonClient.removeOpListener(OperationCode.FindReward, FindReward);
            PhotonClient.removeOpListener(OperationCode.GetReward, GetReward);
            // Stops the countdown so setTime does not keep firing while the object is disabled.
            GlobalManager.removeInterval(setTime);

            // Snaps back to the hidden position without a tween, the same spot Start uses.
            transform.localPosition = new Vector3(stratX - width1, transform.localPosition.y, transform.localPosition.z); ;
            if (effectOB != null)
            {
                Destroy(effectOB);
            }
        }

        //打开宝箱时奖励
        void unShowBox()
        {
            // State for onlineTime == -1: hides the box and shows the finished marker.
            RewardFinsh.SetActive(true);
            RewardBox.SetActive(false);
        }

        void getRewardInt()
        {
            // Countdown look: closed, unlit box, with outLabel's pulse stopped and its alpha back
            // to 1; showOnLine calls this on every tick.
            RewardFinsh.SetActive(false);
            RewardBox.SetActive(true);
            closseBox.SetActive(true);
            lightBox.SetActive(false);
            openBox.SetActive(false);

            HOTween.Kill(outLabel);
            outLabel.color = new Color(0.48f, 0.93f, 1f, 1f);
        }

        void showReward()
        {
            // Arms sendGetReward while the closed box is lit and outLabel pulses.
            isSend = true;
            RewardFinsh.SetActive(false);
            RewardBox.SetActive(true);
            timeLabel.text = "点击领取奖励";
            closseBox.SetActive(true);
            lightBox.SetActive(true);
            openBox.SetActive(false);
            HOTween.Kill(outLabel);
            outLabel.color = new Color(0.48f, 0.93f, 1f, 1f);
            // Fades outLabel's alpha between 1 and 0.5 every 0.5 s with no end, until a later
            // HOTween.Kill on it.
            HOTween.To(outLabel, 0.5f, new TweenParms().Prop("color", new Color(0.48f, 0.93f, 1f, 0.5f)).Loops(-1, LoopType.Yoyo).Ease(EaseType.Linear));

        }

        //打开宝箱时
        void showOpenBox()
        {
            // Shown while a claim is in flight: open box, no light, pulse stopped.
            RewardFinsh.SetActive(false);
            RewardBox.SetActive(true);
            timeLabel.text = "正在领取奖励";
            closseBox.SetActive(false);
            lightBox.SetActive(false);
            openBox.SetActive(true);
            HOTween.Kill(outLabel);
            outLabel.color = new Color(0.48f, 0.93f, 1f, 1f);
        }

        void sendGetReward()
        {
            // isSend is true only after showReward, so repeated taps, or taps during the
            // countdown, send nothing.
            if (isSend)
            {
                isSend = false;
                showOpenBox();
                // The reply is handled in GetReward.
                GameClient.GetReward(1);
            }
        }



        //显示动画
        void showFrame()
        {
            // Same slide and button swap as TaskFrameIn but without a request, because it runs
            // inside the FindReward reply.
            HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(stratX, transform.localPosition.y, transform.localPosition.z))
                .OnComplete(() =>
                {
                    ButtonBack.SetActive(false);
                    ButtonOut.SetActive(true);
                }));
        }
        //缩回动画
        void unShowFrame()
        {
            // Slides fully off screen; the buttons are left as they are.
            HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(stratX - width1, transform.localPosition.y, transform.localPosition.z)));
        }

        void TaskFrameIn()
        {
            // Refreshes the box state from the server while the drawer moves to the collapsed
            // position.
            GameClient.FindReward();
            HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(stratX, transform.localPosition.y, transform.localPosition.z))
                .OnComplete(() =>
                {
                    ButtonBack.SetActive(false);
                    ButtonOut.SetActive(true);
                }));
        }
        void TaskFrameOut()
        {
            // Opens fully to the screen edge and shows ButtonBack so it can be collapsed again.
            HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(endX, transform.localPosition.y, transform.localPosition.z))
                .OnComplete(() =>
                {
                    ButtonBack.SetActive(true);
                    ButtonOut.SetActive(false);
                }));
        }
        //显示在线时间
        void showOnLine(int time)
        {
            getRewardInt();
            timeLabel.text = "剩余时间: ";
            // Formats seconds as mm:ss with zero padding: 7 gives 00:07, 45 gives 00:45, 125 gives
            // 02:05 and 754 gives 12:34; from 6000 up the minutes just get more digits.
            if (time < 10)
            {
                timeLabel.text = timeLabel.text + "00:0" + time;
            }
            else if (time < 60)
            {
                timeLabel.text = timeLabel.text + "00:" + time;
            }
            else if (time < 600)//600秒 ==10分钟
            {
                int minute = time / 60;
                int seconds = time % 60;
                if (seconds < 10)
                {
                    timeLabel.text =  timeLabel.text + "0" + minute + ":0" + seconds;
                }
                else
                {
                    timeLabel.text =  timeLabel.text + "0" + minute + ":" + seconds;
                }
            }
            else
            {
                int minute = time / 60;
                int seconds = time % 60;
                if (seconds < 10)
                {
                    timeLabel.text =  timeLabel.text + minute + ":0" + seconds;
                }
                else
                {
                    timeLabel.text =  timeLabel.text + minute + ":" + seconds;
                } 
            }
            
        }


        void FindReward(int code, PhotonData data)
        {
            // Only code 0 is handled; any other reply leaves the box display as it was.
            if (code == 0)
            {
                if (isShow)//不显示播放动画
                {
                    showFrame();
                    isShow = false;
                }

                onlineTime = data.getInt(ParameterCode.Time);
                if (onlineTime == -1)//打开宝箱
                {
                    unShowBox();
                }
                else if (onlineTime == 0)//在线时间到达，显示领取奖励
                {
                    showReward();
                }
                else//显示在线时间
                {
                    // Raised by one before display, and the next setTime tick lowers it again: a
                    // server value of 30 shows 31 at once, then 30 one second later.
                    onlineTime++;
                    showOnLine(onlineTime);
                    // Removing first keeps a single countdown interval registered when replies
                    // repeat.
                    GlobalManager.removeInterval(setTime);
                    GlobalManager.setInterval(setTime, 1000, onlineTime);
                }

            }
        }

        void GetReward(int code, PhotonData data)
        {
            if (code == 0)
            {
                byte type = data.getByte(ParameterCode.Type);
                onlineTime = data.getInt(ParameterCode.Time);
                long Money = data.getLong(ParameterCode.Money);
                // -1 counts as opened only for claim type 1; other cases fall through to the
                // checks below.
                if (type == 1 && onlineTime == -1)//打开宝箱
                {
                    unShowBox();
                }
                else if (onlineTime == 0)//在线时间到达，显示领取奖励
                {
                    showReward();
                }
                else//显示在线时间
                {
                    // Trace: the server returns 100, this makes 98, the 3 s interval fires once,
                    // and setTime switches to 1 s and decrements to 97, matching the three seconds
                    // spent showing the reward text.
                    onlineTime -= 2;
                    showOnLine(onlineTime);
                    GlobalManager.removeInterval(setTime);
                    GlobalManager.setInterval(setTime, 3000, onlineTime);
                    // Overwrites the time just written by showOnLine so the gained gold stays
                    // visible until the first tick.
                    timeLabel.text = "获得" + Money + "金币";
                    closseBox.SetActive(false);
                    isOpenBox = true;
                }
            }
        }

        /// <summary>
        /// 重新连接
        /// </summary>
        /// <param name="data"></param>
        void EventReconnect(PhotonData data)
        {
            // Re-reads the box state and marks the drawer to slide in when the reply arrives; a
            // deal event does the same.
            GameClient.FindReward();
            isShow = true;
        }
        /// <summary>
        /// 发牌
        /// </summary>
        /// <param name="data"></param>
        void EventDealCard(PhotonData data)
        {
            GameClient.FindReward();
            isShow = true;
        }

        void EventSettleAccount(PhotonData data)
        {
            // The drawer slides fully off screen when a round settles.
            unShowFrame();
        }


        void EventQuestChanged(PhotonData data)
        {
            // Properties holds one Hashtable per task; only type 1 tasks touch this drawer, and
            // when several are present the last one processed sets the label.
            Hashtable table = data.getEnum<Hashtable>(ParameterCode.Properties);
            foreach (Hashtable tab in table.Values)
            {
                TaskData task = new TaskData();
                task.parse(tab);
                if (task.type == 1)
                {
                    if (!task.isComplete)
                    {
                        taskLabel.text = task.datail;
                        SpriteDiamond.SetActive(false);
                        SpriteDticket.SetActive(false);
                        SpriteGold.SetActive(false);

                        // With several reward kinds every matching icon lights, but the label
                        // keeps the last positive amount (ticket over diamond over gold).
                        if (task.rewardGold > 0)
                        {
                            SpriteGold.SetActive(true);
                            taskRewardLabel.text = task.rewardGold + string.Empty;
                        }

                        if (task.rewardDiamond > 0)
                        {
                            SpriteDiamond.SetActive(true);
                            taskRewardLabel.text = task.rewardDiamond + string.Empty;
                        }

                        if (task.rewarDticket > 0)
                        {
                            taskRewardLabel.text = task.rewarDticket + string.Empty;
                            SpriteDticket.SetActive(true);
                        }

                        
                    }
                    else if (task.isReward)
                    {
                        // Finished and rewarded: the text joins every positive kind, so gold 500
                        // and ticket 2 give 获得500金币2参赛券.
                        string rewardStr = "获得";
                        // Each reward kind names its effect prefab; with several kinds the last one
                        // set (ticket over diamond over gold) is shown.
                        string type = "Prefabs/";
                        if (task.rewardGold > 0)
                        {
                            rewardStr = rewardStr + task.rewardGold + "金币";
                            type = "Prefabs/Task_EffectMoney";
                            
                        }
                        if (task.rewardDiamond > 0)
                        {
                            rewardStr = rewardStr + task.rewardDiamond + "紫钻";
                            type = "Prefabs/Task_EffectDiamond";
                        }
                        if (task.rewarDticket > 0)
                        {
                            rewardStr = rewardStr + task.rewarDticket + "参赛券";
                            type = "Prefabs/Task_EffectCoupon";
                        }
                        
                        FinishTaskEffect(rewardStr, type);
                        Game.game.delayTime = 160;
                    }
                }
            }
        }

        //任务完成，奖励动画
        void FinishTaskEffect(string text, string type)
        {
            // One effect lives at a time: a new completion replaces the old one, and OnDisable
            // destroys it too.
            if (effectOB != null)
            {
                Destroy(effectOB);
            }
           

            // type is a Resources path; each of these prefabs must carry a DiamondEffect, since
            // GetComponent's result is used directly.
            effectOB = Instantiate(Resources.Load(type)) as GameObject;
            effectOB.transform.parent = topPanel;
            // Set after parenting, so the 150-unit offset and unit scale are relative to topPanel.
            effectOB.transform.localPosition = new Vector3(0, 150, 0);
            effectOB.transform.localScale = new Vector3(1, 1, 1);

            DiamondEffect effect = effectOB.GetComponent<DiamondEffect>();
            effect.Init(text);
        }

        //时间
        void setTime()
        {
            // First tick after a claim: re-registers at 1 s so the countdown resumes at normal
            // speed.
            if (isOpenBox)
            {
                isOpenBox = false;
                GlobalManager.removeInterval(setTime);
                GlobalManager.setInterval(setTime, 1000, onlineTime);
            }
            onlineTime--;
            // Clamped to 0 so later reads see the claimable value, then the timer stops and the
            // box becomes claimable.
            if (onlineTime <= 0)
            {
                onlineTime = 0;
                reMoveTime();
                showReward();
            }
            else
            {
                showOnLine(onlineTime);
            }
        }

        public void reMoveTime()
        {
            // Stops the countdown; setTime calls this when it reaches zero.
            GlobalManager.removeInterval(setTime);
        }

    }
}
