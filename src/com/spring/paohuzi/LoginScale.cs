/*
 * Fits a UI root laid out at designWidth by designHeight to the real screen, once, in Awake. Awake
 * takes the width and height ratios sw and sh, and picks a uniform or per-axis scale by
 * scaleStyle. It moves edge-anchored objects into the scaled space and enlarges backgrounds when
 * the fill style shrinks the layout. The public helpers reuse sw and sh, so they only give these
 * results once Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.spring.paohuzi {
    public class LoginScale : MonoBehaviour {



        /// <summary>
        /// fill uses the smaller ratio, width uses sw, height uses sh, full scales each axis with z
        /// set to 1, and cut uses the larger ratio.
        /// </summary>
        public enum ScaleStyle {
            fill,
            width,
            height,
            full,
            cut
        }

        public ScaleStyle scaleStyle;
        public List<GameObject> bgList;

        public float designWidth = 1024;
        public float designHeight = 682;
        public List<GameObject> leftScaleList;


        public List<GameObject> positionScaleList;
        public List<GameObject> leftOffsetList;
        public List<GameObject> rightOffsetList;

        public GameObject mainPanel;
        public List<UIPanel> panelClippList;
        public GameObject startBg;
        private int width;
        private int height;
        private float sw, sh, sa;

        void Awake() {
            if (Application.platform == RuntimePlatform.WindowsPlayer) {
                Screen.SetResolution(1024, 682, false);
            }
            width = Screen.width;
            height = Screen.height;
            // For example, a 2048x1364 screen gives sw = sh = 2.
            sw = width / designWidth;
            sh = height / designHeight;
            if (!mainPanel)
                mainPanel = this.gameObject;

            Vector3 scale = mainPanel.transform.localScale;
            float bgScale = 1f;
            // With sw 0.5 and sh 0.6 the panel is scaled by 0.5 and bgScale becomes 2; with a
            // ratio of 1 or more, bgScale stays 1.
            if (scaleStyle == ScaleStyle.fill) {
                scale *= Mathf.Min(sw, sh);
                bgScale = Mathf.Min(sw, sh);
                //不足则单独放大
                if (bgScale < 1) {
                    bgScale = 1 / bgScale;
                } else {
                    bgScale = 1f;
                }
            } else if (scaleStyle == ScaleStyle.width) {
                scale *= sw;
            } else if (scaleStyle == ScaleStyle.height) {
                scale *= sh;
            } else if (scaleStyle == ScaleStyle.full) {
                scale = new Vector3(scale.x * sw, scale.y * sh, 1);
            } else if (scaleStyle == ScaleStyle.cut) {
                scale *= Mathf.Max(sw, sh);
            }

            if (leftOffsetList.Count > 0) {
                for (int i = 0; i < leftOffsetList.Count; i++) {
                    GameObject lo = leftOffsetList[i];
                    // Puts x at the left screen edge in the panel's scaled units; width 1280 with
                    // scale.x 1.25 gives -512. The value uses the new scale before it is assigned.
                    lo.transform.localPosition = new Vector3(-width / (2 * scale.x), lo.transform.localPosition.y, lo.transform.localPosition.z);
                }
            }

            if (rightOffsetList.Count > 0) {
                for (int i = 0; i < rightOffsetList.Count; i++) {
                    GameObject lo = rightOffsetList[i];
                    lo.transform.localPosition = new Vector3(width / (2 * scale.x), lo.transform.localPosition.y, lo.transform.localPosition.z);
                }
            }

            if (positionScaleList.Count > 0) {
                for (int i = 0; i < positionScaleList.Count; i++) {
                    GameObject lo = positionScaleList[i];
                    // Maps x proportionally to the screen width; x 100 on a 2048-wide screen with
                    // scale.x 1 becomes 200.
                    lo.transform.localPosition = new Vector3(lo.transform.localPosition.x / designWidth * width / scale.x, lo.transform.localPosition.y, lo.transform.localPosition.z);

                }
            }
            mainPanel.transform.localScale = scale;



            // Only the fill style below ratio 1 reaches this loop.
            if (bgScale != 1) {
                for (int i = 0; i < bgList.Count; i++) {
                    bgList[i].transform.localScale *= bgScale;

                }
            }

        }

        void autoScale() {
            // Scales uniformly by sw whatever scaleStyle is.
            Vector3 scale = mainPanel.transform.localScale;
            scale.x = sw;
            scale.y = sw;
            scale.z = sw;
            mainPanel.transform.localScale = scale;

        }

        public void autoWightScale(GameObject go) {
            Vector3 scale = go.transform.localScale;
            // Only x changes; for example, sw 1.2 with sh 1 gives an x scale of 1.2.
            scale.x = sw / sh;
            go.transform.localScale = scale;
        }
        public void leftAlign(GameObject go, bool left) {
            Vector3 position = go.transform.localPosition;
            if (left) {
                // With sw/sh = 1.2, left gives -57.6 and right gives 57.6.
                position.x = 576 * (1 - sw / sh) / 2;
            } else {
                position.x = 576 * (sw / sh - 1) / 2;

            }
            go.transform.localPosition = position;
        }

        public void leftOffset(GameObject go, bool left) {
            Vector3 position = go.transform.localPosition;
            if (left) {
                // Same as leftAlign divided by 6: sw/sh = 1.2 gives ±19.2.
                position.x = 576 * (1 - sw / sh) / 6;
            } else {
                position.x = 576 * (sw / sh - 1) / 6;
            }
            go.transform.localPosition = position;
        }

        public void scaleClipp(UIPanel panel) {
            Vector4 clip = panel.baseClipRegion;
            // Only the clip width is stretched, by the ratio sw/sh.
            clip.z = clip.z * sw / sh;
            panel.baseClipRegion = clip;
        }

        void scaleBg(GameObject bg) {
            // These locals shadow the fields and use 1024x768 rather than the design size; a
            // 1024x682 screen gives an x scale of about 1.126.
            float sw = width / 1024f;
            float sh = height / 768f;
            Vector3 scale = bg.transform.localScale;
            scale.x = sw / sh;
            bg.transform.localScale = scale;
        }

    }
}
