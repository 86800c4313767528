/*
 * Switches music between full volume and muted and toggles two indicator objects: onOb is active
 * only while MyTools.musicVolume is 0 and offOb only while it is above 0. OnEnable syncs both to
 * the stored value.
 */
using UnityEngine;

namespace com.spring.paohuzi
{
    public class SoundVolumeManager : MonoBehaviour
    {
        public GameObject onOb;
        public GameObject offOb;
        private float curValue;
        void OnEnable()
        {
            curValue = MyTools.musicVolume;
            onOb.SetActive(MyTools.musicVolume == 0f);
            offOb.SetActive(MyTools.musicVolume > 0f);
        }

        void OpenMax()
        {
            MyTools.musicVolume = 1f;
            offOb.SetActive(true);
            onOb.SetActive(false);
        }

        void CloseMin()
        {
            MyTools.musicVolume = 0f;
            offOb.SetActive(false);
            onOb.SetActive(true);
        }
    }
}
