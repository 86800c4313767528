/*
 * Holds an id and a shade object for other code to set; it has no behaviour.
 */
using UnityEngine;

namespace com.spring.paohuzi
{
    public class AppleItem : MonoBehaviour
    {
        public GameObject shade;

        public int id;
        // Use this for initialization
        void Start()
        {


        }
    }
}
