/*
 * Turns raw mouse, touch, accelerometer and keyboard input into named events on the shared static
 * TouchDispatch. Adding a listener registers a per-frame poll through GlobalManager.update.
 * onMouse or onTouch feed each button or finger into onPointer, which tracks one MouseOrTouch per
 * id and dispatches drag, click and double-click messages carrying that record. TouchDispatch
 * hands a message to each listener in turn and links a TouchTarget chain, so a listener can see
 * who received it before and can set stop. listenShake polls acceleration for onShake, and
 * startInput collects typed text with a blinking cursor on non-phone platforms.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace garnotix.units
{
    public class EventMessage : Message
    {
        public bool stop;
        public TouchTarget target;
        /// <summary>
        /// Walks the TouchTarget chain from the latest listener back to the first and returns true
        /// if obj equals any recorded target.
        /// </summary>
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
    /// <summary>
    /// One link per listener visited, pointing to the one before, so the chain lists every listener
    /// already handed the message.
    /// </summary>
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

        /// <summary>
        /// Set by startInput and cleared by stopInput; onPCInput calls them without null checks, so
        /// it runs only between those two calls.
        /// </summary>
        static Action<string> onInputChange;
        static Action<string> onInputSubmit;

        public class TouchDispatch : EventDispatch<EventMessage>
        {
            internal override void applyCommand(EventMessage msg)
            {
                // ls.check() runs before the listener list is read, and delivery follows list
                // order.
                var ls = getListener(msg.type);
                if (ls != null)
                {
                    ls.check();
                    var vs = ls.getList();
                    for (int i = 0; i < vs.Count; i++)
                    {
                        // A listener that sets stop keeps every later listener from receiving this
                        // message.
                        if (msg.stop)
                        {
                            break;
                        }
                        var v = vs[i];
                        // Pushes this listener's object onto the chain before invoking it: obj
                        // when checkObject is set, else the delegate's target.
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
            /// <summary>
            /// Time in ms of the last single click, reset to 0 after a double click.
            /// </summary>
            public long clickTime;
            public bool pressStarted;
            public bool dragStarted;
        }

        /// <summary>
        /// One record per pointer id: finger ids for touches, and -1, -2 and -3 for mouse buttons
        /// 0, 1 and 2.
        /// </summary>
        static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

        public static TouchDispatch dispatch = new TouchDispatch();

        public static string inputStr { get; private set; }

        /// <summary>
        /// cursorIndex adds up elapsed deltaTime for the blinking cursor, and cursor switches
        /// between empty and "|".
        /// </summary>
        static long cursorIndex = 0;
        static string cursor = string.Empty;
        static readonly int cursorInterval = 300;


        public static bool listenShake
        {
            // True adds startShake to the per-frame update, and false removes it.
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

        /// <summary>
        /// Elapsed deltaTime since the last shake; another onShake fires only once this passes
        /// 1000.
        /// </summary>
        static long shakeSleepTime = 0;

        // Pixels a press moves before it is a drag; milliseconds within which a second click is a double click.
        static readonly float dragDistance = 10;
        static readonly long doubleClickInterval = 300;

        public static void addEventListener(EventMessageType type, Action listener)
        {
            listenInput();
            // Checks hasListener first so the same listener is not added twice for a type.
            if (!dispatch.hasListener(type.ToString(), listener))
            {
                dispatch.addListener(type.ToString(), listener);
            }
        }
        public static void addEventListener(EventMessageType type, Action<EventMessage> listener)
        {
            listenInput();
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

        /// <summary>
        /// Creates the record on first use, so each id keeps its state across frames.
        /// </summary>
        static MouseOrTouch getTouch(int tag)
        {
            if (!mTouches.ContainsKey(tag))
            {
                mTouches[tag] = new MouseOrTouch();
            }
            return mTouches[tag];
        }

        /// <summary>
        /// Consoles count as phones here, so they use touch polling and startInput skips keyboard
        /// polling on them.
        /// </summary>
        static bool isPhone
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                    case RuntimePlatform.PS3:
                    case RuntimePlatform.XBOX360:
                    case RuntimePlatform.Android:
                    case RuntimePlatform.WP8Player:
                    case RuntimePlatform.BlackBerryPlayer:
                    case RuntimePlatform.TizenPlayer:
                        return true;
                }
                return false;
            }
        }

        // The pointer is read each frame once a listener is added: the touches on phones, else the mouse.
        static void listenInput()
        {
            GlobalManager.update.addEvent(isPhone ? onTouch : onMouse);
        }

        static void onMouse()
        {
            for (int button = 0; button < 3; button++)
            {
                // Mouse button b uses id -1 - b, which keeps it apart from the non-negative finger
                // ids.
                onPointer(getTouch(-1 - button), Input.mousePosition, Input.GetMouseButtonDown(button), Input.GetMouseButtonUp(button));
            }
        }
        static void onTouch()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                // Canceled counts as a release, so a cancelled touch that never dragged still
                // fires a click.
                onPointer(getTouch(touch.fingerId), touch.position, touch.phase == TouchPhase.Began,
                    touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled);
            }
        }

        // Press, move and release of one button or finger: a move past dragDistance drags, a release without a drag clicks.
        static void onPointer(MouseOrTouch touch, Vector2 pos, bool press, bool release)
        {
            // A press resets the record and takes pos as the start, so the first delta is zero.
            if (press)
            {
                touch.pressStarted = true;
                touch.dragStarted = false;
                touch.pos = pos;
                touch.totalDelta = Vector2.zero;
            }
            // Frames with no press in progress are ignored, so moving without a press never drags.
            if (!touch.pressStarted)
            {
                return;
            }
            touch.delta = pos - touch.pos;
            touch.pos = pos;
            touch.totalDelta += touch.delta;
            // A drag starts once total travel passes 10 pixels: moves of 6 and then 6 along x make
            // 12 and start it. After that, onDrag fires on every frame with a non-zero delta.
            if (!touch.dragStarted && touch.totalDelta.magnitude > dragDistance)
            {
                touch.dragStarted = true;
            }
            if (touch.dragStarted && touch.delta != Vector2.zero)
            {
                dispatchTouch(EventMessageType.onDrag, touch);
            }
            if (release)
            {
                touch.pressStarted = false;
                // A release that never dragged is a click. A second click within 300 ms of the
                // previous one also sends onDoubleClick, after the click itself.
                if (!touch.dragStarted)
                {
                    long now = (long)(Time.time * 1000);
                    dispatchTouch(EventMessageType.onClick, touch);
                    if (touch.clickTime > 0 && now - touch.clickTime < doubleClickInterval)
                    {
                        dispatchTouch(EventMessageType.onDoubleClick, touch);
                        // Zeroing the stored time means a third quick click starts a new pair
                        // instead of another double click.
                        now = 0;
                    }
                    touch.clickTime = now;
                }
            }
        }

        static void dispatchTouch(EventMessageType type, MouseOrTouch touch)
        {
            // The message carries the MouseOrTouch record itself as its only argument, so
            // listeners see the live record.
            dispatch.applyCommand(new EventMessage() { type = type.ToString(), args = new object[] { touch } });
        }

        public static void startInput(Action<string> onChange, Action<string> onSubmit)
        {
            onInputChange = onChange;
            onInputSubmit = onSubmit;
            inputStr = string.Empty;
            // On phones no polling starts; only the callbacks and the cleared text are set.
            if (!isPhone)
            {
                // Starting cursorIndex at the interval makes the cursor show on the first polled
                // frame with non-zero deltaTime.
                cursorIndex = cursorInterval;
                cursor = string.Empty;
                GlobalManager.update.addEvent(onPCInput);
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
            // Adds up deltaTime every frame, even when there are no acceleration events.
            shakeSleepTime += GlobalManager.deltaTime;
            if (Input.accelerationEventCount > 0)
            {
                if (shakeSleepTime > 1000)
                {
                    // A change of more than 1.5 on any axis since the last sample counts as a
                    // shake, so x going from 0.2 to -1.4, a change of 1.6, fires.
                    if (Mathf.Abs(Input.acceleration.x - shakePos.x) > shakeValue ||
                        Mathf.Abs(Input.acceleration.y - shakePos.y) > shakeValue ||
                        Mathf.Abs(Input.acceleration.z - shakePos.z) > shakeValue)
                    {
                        dispatch.dispatch(EventMessageType.onShake.ToString());
                        shakeSleepTime = 0;
                    }
                }
                // The sample is updated on every event frame, so change is measured against the
                // previous sample, not a resting position.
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
                // Character 8 is backspace: it drops the last character if there is one, and the
                // text is reported either way.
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
                    // Enter submits and returns at once, skipping the rest of this frame's
                    // characters and the cursor update; input keeps running until stopInput.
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
            // Each time 300 of deltaTime builds up, the cursor flips and onInputChange gets the
            // text with the cursor added, so listeners receive both plain and cursor-suffixed
            // strings.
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
