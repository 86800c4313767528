/*
 * Binds a UISlider to either the sound or the music volume in MyTools, chosen by isSound. Awake
 * hooks OnChange to the slider, and OnEnable reloads the stored value each time the object is
 * enabled. OpenMax and CloseMin jump the value to 1 and 0.
 */
using UnityEngine;
namespace com.spring.paohuzi
{
	public class MySoundVolume : MonoBehaviour {
		private UISlider mSlider;
		public bool isSound;

		private void Awake() {
			mSlider = GetComponent<UISlider>();
			EventDelegate.Add(mSlider.onChange,OnChange);
		}

		private void OnEnable() {
			if(isSound) {
				mSlider.value = MyTools.soundVolume;
			} else {
				mSlider.value = MyTools.musicVolume;
			}
		}

		private void OnChange() {
			if(isSound) {
				// UIProgressBar.current is the slider that raised the change.
				MyTools.soundVolume = UIProgressBar.current.value;
			} else {
				MyTools.musicVolume = UIProgressBar.current.value;
			}
		}
		/**
		 * 打开音效按钮相应
		 */
		private void OpenMax() {
			if(isSound) {
				MyTools.soundVolume = 1;
				mSlider.value = MyTools.soundVolume;
			} else {
				MyTools.musicVolume = 1;
				mSlider.value = MyTools.musicVolume;
			}
		}
		/**
		 * 关闭音效按钮相应
		 */
		private void CloseMin() {
			if(isSound) {
				MyTools.soundVolume = 0;
				mSlider.value = MyTools.soundVolume;
			} else {
				MyTools.musicVolume = 0;
				mSlider.value = MyTools.musicVolume;
			}
		}
	}
}
