/*
 * Sets app-wide runtime options once at start (30 fps cap, keeps running in the background, single
 * touch, screen never sleeps), logs pause events, and disconnects the Photon client on quit.
 */
using UnityEngine;
using System;

using garnotix.units;

using com.spring.paohuzi.socket;

namespace com.spring.paohuzi
{
	public class StartUp : MonoBehaviour 
	{
		static Action<Message> bu;
        void Start()
        {
            Application.targetFrameRate = 30;
            Application.runInBackground = true;
            Input.multiTouchEnabled = false;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

			GlobalManager.onApplicationPause.addEvent((msg) => {
				LogManager.debug(msg.args);
			});
        }

		void OnApplicationQuit()
		{
			PhotonClient.disConnect();
		}
	}
}
