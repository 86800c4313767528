/*
 * Animates a trailing ellipsis on a label. Every duration+1 frames it redraws the base text with
 * one, two and then three dots, and then starts over.
 */
using UnityEngine;
using garnotix.units;
using Holoville.HOTween;

public class QLabelEffect : MonoBehaviour {
    public int duration = 100;
    private UILabel mlabel;
    private string str;
    private string strPoint;
    private int times;
    private int count;
    void Start()
    {
        mlabel = gameObject.GetComponent<UILabel>();
        // The label's current text becomes the base here, so a setText call made before Start is
        // overwritten.
        str = mlabel.text;
        strPoint = ".";
    }

    public void setText(string text) {
        str = text;
    }
	// Update is called once per frame
	void Update () {
        if ((++this.times) > duration) {
            times = 0;
            count++;
            if (count == 1)
            {
                mlabel.text = str + strPoint;
            }
            else if (count == 2)
            {
                mlabel.text = str + strPoint+strPoint;
            }
            else if (count == 3)
            {
                mlabel.text = str + strPoint + strPoint+strPoint;
                count = 0;
            }
        }
	}
}
