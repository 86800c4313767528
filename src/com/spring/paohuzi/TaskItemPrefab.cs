/*
 * Renders one task row from a TaskData and renders it again whenever the task notifies its
 * listeners, which Init registers after the first draw. The row shows either the claim button or
 * the progress area. getReward sends the claim and switches the row to finished without waiting
 * for a reply.
 */
using garnotix.ui;
using com.spring.paohuzi.socket;
using UnityEngine;
using SimpleJSON;
using com.spring.paohuzi.domain;

namespace com.spring.paohuzi
{
    public class TaskItemPrefab : MonoBehaviour
    {
        public UILabel datailLabel;//任务详细
        public UILabel RewardLabel;//任务奖励
        public UILabel progressLabel;//任务进度
        public UITexture TaskIcon;//任务图标
        public GameObject button;
        public GameObject finish;
        public GameObject unFinish;
        public GameObject progressOb;//进度

        public TaskData task;
        string str;

        public void Init(TaskData mtask)
        {
            task = mtask;
            setData();
            task.addListener(setData);
        }

        void setData()
        {
            string path = "Textures/TaskIcon/T_" + task.id;
            TaskIcon.mainTexture = Resources.Load(path) as Texture;

            // questValue counts what is left: at 0 or below and not yet rewarded, the task can be
            // claimed.
            if (task.questValue <= 0 && !task.isReward)
            {
                NGUITools.SetActive(progressOb, false);
                NGUITools.SetActive(button, true);
            }
            else
            {
                NGUITools.SetActive(finish, task.isComplete);
                NGUITools.SetActive(unFinish, !task.isComplete);
                NGUITools.SetActive(progressOb, true);
                NGUITools.SetActive(button, false);
            }
            
            datailLabel.text = task.datail;
            // Only the first positive kind is shown, gold before diamond before ticket; with none
            // the label keeps its old text.
            if(task.rewardGold > 0)
            {
                RewardLabel.text = task.rewardGold + "金币";
            }else if (task.rewardDiamond > 0)
            {
                RewardLabel.text = task.rewardDiamond + "紫钻";
            }else if (task.rewarDticket > 0)
            {
                RewardLabel.text = task.rewarDticket + "参赛券";
            }
            // Done over total: para1 10 and questValue 3 give 7/10.
            progressLabel.text = (task.para1 - task.questValue)+ "/" + task.para1;
            
        }

        void getReward()
        {
            // Stricter than setData's check: only exactly 0 and not yet rewarded sends a claim.
            if (task.questValue == 0 && !task.isReward)
            {
                GameClient.GetQuest(task.id);
                NGUITools.SetActive(finish, true);
                NGUITools.SetActive(unFinish, false);
                NGUITools.SetActive(progressOb, true);
                NGUITools.SetActive(button, false);
            }
        }
    }
}
