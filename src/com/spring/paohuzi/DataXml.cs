using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace com.spring.paohuzi
{
    /// <summary>
    /// Texts read from the XML files under Resources/Xml.
    /// </summary>
    public class DataXml
    {
        /// <summary>The room's tips (tips.xml).</summary>
        public static ArrayList gameTips()
        {
            ArrayList tips = new ArrayList();
            foreach (XmlElement e in load("Xml/tips"))
            {
                tips.Add(e.InnerText);
            }
            return tips;
        }

        /// <summary>Account type texts by number (loginType.xml); 0 is the one the login panel shows.</summary>
        public static Dictionary<int, string> LoginTypeDict()
        {
            return byId("Xml/loginType");
        }

        /// <summary>The messages the panels show, by number (message.xml).</summary>
        public static Dictionary<int, string> messageDict()
        {
            return byId("Xml/message");
        }

        static Dictionary<int, string> byId(string path)
        {
            Dictionary<int, string> dict = new Dictionary<int, string>();
            foreach (XmlElement e in load(path))
            {
                dict[int.Parse(e.GetAttribute("id"))] = e.InnerText;
            }
            return dict;
        }

        /// <summary>The child elements of the file's root.</summary>
        static XmlNodeList load(string path)
        {
            TextAsset asset = Resources.Load(path) as TextAsset;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(asset.text);
            return doc.DocumentElement.SelectNodes("*");
        }
    }
}
