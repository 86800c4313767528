/*
 * Exposes an app key and a channel ID through static read-only properties. It can also build a
 * GameObject named UmengManager that carries the UmengManager component.
 */
using UnityEngine;



namespace Umeng
{
    public class Analytics
    {

        #region 属性
        private static string _AppKey;
        /// <summary>
        /// 获取应用 appkey
        /// </summary>
        public static string AppKey
        {
            get
            {
                return _AppKey;

            }
        }


        private static string _ChannelId;
        /// <summary>
        /// 获取应用 Channel ID
        /// </summary>
        public static string ChannelId
        {
            get
            {
                return _ChannelId;
            }
        }
        #endregion

        private static void CreateUmengManger()
        {
            GameObject _UmengManger = new GameObject();
            _UmengManger.AddComponent<UmengManager>();
            // The name is set after AddComponent, so the component's Awake already runs while the
            // object still has its default name.
            _UmengManger.name = "UmengManager";
        }
    }
}
