/*
 * Spawns twinkling star sprites inside a widget's collider area, then removes itself after a
 * delay. Start caches the BoxCollider whose size bounds the spawn area and schedules DeleteMy.
 * Update adds one child sprite every ninth frame and places successive sprites in rotating
 * quadrants. DeleteMy cancels the timeout and destroys the object, and OnDisable also goes through
 * it.
 */
using UnityEngine;
using Holoville.HOTween;
using System;
using garnotix.units;

public class DiamondEffect : MonoBehaviour {
    public UILabel diamondLabel;
    public int duration = 120;
    private int timer;

    private BoxCollider boxCollider;

    public void Init(string str)
    {
        diamondLabel.text = str;
    }

	// Use this for initialization
	void Start () {
        boxCollider = gameObject.GetComponent<BoxCollider>();
        GlobalManager.setTimeout(DeleteMy,3000);
	}
    private int count;
    private int timers;
	// Update is called once per frame
	void Update () {
		// The counter is pre-incremented and compared with 8, so a star appears on frames 9, 18,
		// 27 and so on.
		if((++this.timer) > 8) {
			this.timer = 0;
			GameObject go = new GameObject ("xingxing");
			UISprite sprite = go.AddComponent<UISprite> ();
			sprite.atlas = (UIAtlas)Resources.Load ("effectAtlas", typeof(UIAtlas));
			sprite.spriteName = "xingxing";
			sprite.depth = 3;
			go.transform.parent = this.transform;

			go.transform.localScale=new Vector3(0,0,0);

			var scale=UnityEngine.Random.Range(1f,2f);
			HOTween.To(go.transform,0.5f,new TweenParms().Prop("localScale",new Vector3(scale,scale,1)).
			          Loops(-1,LoopType.YoyoInverse).Ease(EaseType.Linear));

			HOTween.To(sprite,0.5f,new TweenParms().Prop("color",new Color(1,1,1,0)).Delay(0.5f));

            // These are half extents: a 200 by 100 collider keeps stars within 100 horizontally
            // and 50 vertically of the centre.
            float x = boxCollider.size.x / 2;
            float y = boxCollider.size.y / 2;
			// count picks the quadrant: 0 is positive x and y, 1 negative x, 2 negative y, and 3
			// both negative.
			if (count==0) {

                x = UnityEngine.Random.Range(0,x);
                y = UnityEngine.Random.Range(0,y);

			}else if (count==1) {

                x = UnityEngine.Random.Range(-x, 0);
                y = UnityEngine.Random.Range(0, y);

			}else if (count==2) {

                x = UnityEngine.Random.Range(0, x);
                y = UnityEngine.Random.Range(-y, 0);

			}else {

                x = UnityEngine.Random.Range(-x, 0);
                y = UnityEngine.Random.Range(-y, 0);
			}
            go.transform.localPosition = new Vector3(x, y, 0);

            // After the fourth star, count wraps to 0, so the quadrants repeat every four spawns.
            if ((++this.count) > 3) {
                this.count = 0;

            }
		}
	}

    void DeleteMy() {
        // Removing the timeout first means the scheduled call and OnDisable, whichever runs first,
        // leave nothing pending.
        GlobalManager.removeTimeout(DeleteMy);
        Destroy(gameObject);
    }

    void OnDisable()
    {
        DeleteMy();
    }
}
