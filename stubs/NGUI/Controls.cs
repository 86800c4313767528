// Stand-in for NGUI (Tasharen UI library): input, toggle, slider and their event delegates.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    // Adds the callback once.
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate d in list)
            if (d.mCallback == callback) return;
        list.Add(new EventDelegate(callback));
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; ++i)
            list[i].mCallback?.Invoke();
    }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    string mValue = "";

    // Kept in the label when there is one, so label.text and value always agree.
    public string value
    {
        get { return label != null ? label.text : mValue; }
        set
        {
            mValue = value ?? "";
            if (label != null) label.text = mValue;
        }
    }

    public bool isSelected { get; set; }
}

public class UIToggle : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    // A click on the toggle flips it.
    void OnClick() { value = !value; }
}

public class UIProgressBar : MonoBehaviour
{
    // The bar whose onChange is running.
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            UIProgressBar prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }
}

public class UISlider : UIProgressBar { }
