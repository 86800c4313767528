/*
 * Component that keeps its whole GameObject alive across scene loads.
 */
using UnityEngine;
using Umeng;

public class UmengManager : MonoBehaviour
{
    bool isPause = true;
    void Awake()
    {
        DontDestroyOnLoad(this.transform.gameObject);
    }
}
