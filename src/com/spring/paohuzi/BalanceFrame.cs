/*
 * Settlement row that copies already formatted strings into its labels and, if a head texture is
 * assigned, loads the avatar from Resources under Textures/head/ by the given name.
 */
using UnityEngine;

namespace com.spring.paohuzi
{
    public class BalanceFrame : MonoBehaviour
    {

        public UILabel LabelName;

        public UILabel LabelLv;

        public UILabel LabelVip;

        public UILabel LabelAddExp;

        public UILabel LabelMoney;

        public UILabel LabelAddMoney;

        public UITexture headTexture;

        public void setInit(string name, string lv, string vip, string addExp, string moeny, string addMoney, string head)
        {
            LabelName.text = name;
            LabelLv.text = lv;
            LabelVip.text = vip;
            LabelAddExp.text = addExp;
            LabelMoney.text = moeny;
            LabelAddMoney.text = addMoney;
            if (headTexture != null)
            {
                // Resources.Load returns null for a missing name, so the texture ends up null and
                // no error is raised.
                headTexture.mainTexture = Resources.Load("Textures/head/" + head) as Texture;
            }

        }

    }
}
