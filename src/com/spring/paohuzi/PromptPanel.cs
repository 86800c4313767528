using UnityEngine;

namespace com.spring.paohuzi
{
    /// <summary>
    /// The prompt Game.commonPrompt and choosePrompt show: its ok or cancel button calls the
    /// named method on the target (an empty name calls nothing) and closes it.
    /// </summary>
    public class PromptPanel : MonoBehaviour
    {
        public UILabel label;
        public GameObject cancelButton;

        string okMethod, cancelMethod;
        GameObject target;

        public void setInit(string text, string okMethod, string cancelMethod, GameObject target, bool isChoose)
        {
            label.text = text;
            this.okMethod = okMethod;
            this.cancelMethod = cancelMethod;
            this.target = target;
            cancelButton.SetActive(isChoose);
        }

        public void ok()
        {
            close(okMethod);
        }

        public void cancel()
        {
            close(cancelMethod);
        }

        void close(string method)
        {
            if (!string.IsNullOrEmpty(method) && target != null)
            {
                target.SendMessage(method);
            }
            Destroy(gameObject);
        }
    }
}
