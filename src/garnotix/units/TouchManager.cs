using System;
using System.Collections.Generic;
using UnityEngine;
namespace garnotix.units
{
    public class EventMessage : Message
    {
        public bool stop;
        public TouchTarget target;
        public bool find(object obj)
        {
            var tt = target;
            while (tt != null)
            {
                if (obj.Equals(tt.taget))
                {
                    return true;
                }
                tt = tt.prev;
            }
            return false;
        }
    }
    public class TouchTarget
    {
        public TouchTarget prev;
        public object taget;
    }

    public class TouchManager
    {
        public enum KeyboardType
        {
            Default,
            ASCIICapable,
            NumbersAndPunctuation,
            URL,
            NumberPad,
            PhonePad,
            NamePhonePad,
            EmailAddress
        }

        static Action<string> onInputChange;
        static Action<string> onInputSubmit;

        public class TouchDispatch : EventDispatch<EventMessage>
        {
            internal override void applyCommand(EventMessage msg)
            {
                var ls = getListener(msg.type);
                if (ls != null)
                {
                    ls.check();
                    var vs = ls.getList();
                    for (int i = 0; i < vs.Count; i++)
                    {
                        if (msg.stop)
                        {
                            break;
                        }
                        var v = vs[i];
                        TouchTarget tt = new TouchTarget()
                        {
                            prev = msg.target,
                            taget = v.checkObject ? v.obj : v.listener.Target
                        };
                        msg.target = tt;
                        v.invoke(msg);
                    }
                }
            }
        }


        public class MouseOrTouch
        {
            public bool touchBegan = true;
            public Vector2 pos;
            public Vector2 delta;
            public Vector2 totalDelta;
            public long clickTime;
            public bool pressStarted;
            public bool dragStarted;
        }

        static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

        public static TouchDispatch dispatch = new TouchDispatch();

        public static string inputStr { get; private set; }

        static long cursorIndex = 0;
        static string cursor = string.Empty;
        static readonly int cursorInterval = 300;


        public static bool listenShake
        {
            set
            {
                if (value)
                {
                    GlobalManager.update.addEvent(startShake);
                }
                else
                {
                    GlobalManager.update.removeEvent(startShake);
                }
            }
        }

        static Vector3 shakePos = Vector3.zero;
        public static readonly float shakeValue = 1.5f;

        static long shakeSleepTime = 0;

        public static void addEventListener(EventMessageType type, Action listener)
        {
            if (!dispatch.hasListener(type.ToString(), listener))
            {
                dispatch.addListener(type.ToString(), listener);
            }
        }
        public static void addEventListener(EventMessageType type, Action<EventMessage> listener)
        {
            if (!dispatch.hasListener(type.ToString(), listener))
            {
                dispatch.addListener(type.ToString(), listener);
            }
        }


        public static void removeEventListener(EventMessageType type, Action listener = null)
        {
            dispatch.removeListener(type.ToString(), listener);
        }
        public static void removeEventListener(EventMessageType type, Action<EventMessage> listener = null)
        {
            dispatch.removeListener(type.ToString(), listener);
        }

        static MouseOrTouch getTouch(int tag)
        {
            if (!mTouches.ContainsKey(tag))
            {
                mTouches[tag] = new MouseOrTouch();
            }
            return mTouches[tag];
        }

        static void onMouse()
        {


        }
        static void onTouch()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {

            }
        }

        public static void startInput(Action<string> onChange, Action<string> onSubmit)
        {
            onInputChange = onChange;
            onInputSubmit = onSubmit;
            inputStr = string.Empty;
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.PS3:
                case RuntimePlatform.XBOX360:
                case RuntimePlatform.Android:
                case RuntimePlatform.WP8Player:
                case RuntimePlatform.BlackBerryPlayer:
                case RuntimePlatform.TizenPlayer:
                    break;
                default:
                    {
                        cursorIndex = cursorInterval;
                        cursor = string.Empty;
                        GlobalManager.update.addEvent(onPCInput);
                        break;
                    }

            }

        }

        public static void stopInput()
        {
            onInputSubmit = null;
            onInputChange = null;
            GlobalManager.update.removeEvent(onPCInput);
        }
        static void startShake()
        {
            shakeSleepTime += GlobalManager.deltaTime;
            if (Input.accelerationEventCount > 0)
            {
                if (shakeSleepTime > 1000)
                {
                    if (Mathf.Abs(Input.acceleration.x - shakePos.x) > shakeValue ||
                        Mathf.Abs(Input.acceleration.y - shakePos.y) > shakeValue ||
                        Mathf.Abs(Input.acceleration.z - shakePos.z) > shakeValue)
                    {
                        dispatch.dispatch(EventMessageType.onShake.ToString());
                        shakeSleepTime = 0;
                    }
                }
                shakePos.Set(Input.acceleration.x, Input.acceleration.y, Input.acceleration.z);
            }

        }

        static void onPCInput()
        {
            char ch;
            string iv = Input.inputString;
            for (int i = 0; i < iv.Length; i++)
            {
                ch = iv[i];
                if (ch == 8)
                {
                    if (inputStr.Length > 0)
                    {
                        inputStr = inputStr.Substring(0, inputStr.Length - 1);
                    }
                    onInputChange(inputStr);
                }
                else if (ch == '\n' || ch == '\r')
                {
                    onInputSubmit(inputStr);
                    return;
                }
                else
                {
                    inputStr += ch;
                    onInputChange(inputStr);
                }
            }
            cursorIndex += GlobalManager.deltaTime;
            if (cursorIndex - cursorInterval > 0)
            {
                cursorIndex -= cursorInterval;
                if (cursor == "|")
                {
                    cursor = string.Empty;
                }
                else
                {
                    cursor = "|";
                }
                onInputChange(inputStr + cursor);

            }

        }
    }
}
