// Stand-in for NGUI (Tasharen UI library): panels, scroll views, grids, camera and helpers.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public Vector4 baseClipRegion { get; set; }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragFinished;
}

public class UICenterOnChild : MonoBehaviour
{
    GameObject mCentered;

    public GameObject centeredObject { get { return mCentered; } }

    // Nothing scrolls here, so the centred child stays; at first it is the first active child.
    public void Recenter()
    {
        if (mCentered != null) return;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf) { mCentered = t.gameObject; return; }
        }
    }

    public void CenterOn(Transform target)
    {
        mCentered = target != null ? target.gameObject : null;
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
}

public class UICamera : MonoBehaviour
{
    static Camera mCamera;

    // Made on first use (and again after it was destroyed).
    public static Camera currentCamera
    {
        get
        {
            if (!mCamera) mCamera = new GameObject("UICamera").AddComponent<Camera>();
            return mCamera;
        }
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go) go.SetActive(state);
    }
}
