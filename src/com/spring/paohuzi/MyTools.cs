/*
 * Plays background music and one-shot sounds through two AudioSources on one persistent
 * GameObject, and keeps the volume and vibration settings in SaveManager. init creates that object
 * lazily, and again if it was destroyed, so PlayMusic and PlaySound call it before using the
 * sources. Sound volume is applied to each shot by scaling, while music volume is also pushed to
 * the music source when it is set.
 */
using UnityEngine;

namespace com.spring.paohuzi
{
    /// <summary>
    /// Music, sounds and vibration, with the settings kept through SaveManager. Clips come from
    /// Resources; a missing clip plays nothing.
    /// </summary>
    public static class MyTools
    {
        /// <summary>
        /// Created by init and kept across scene loads; it is tested with Unity's implicit bool, so
        /// a destroyed object counts as missing.
        /// </summary>
        static GameObject audioObject;
        static AudioSource music, sound;

        public static string curMusicName;

        public static bool isMusizPlaying
        {
            // False before the first PlayMusic, because music is null until init runs.
            get { return music != null && music.isPlaying; }
        }

        public static float musicVolume
        {
            get { return SaveManager.GetMusicVolume(); }
            set
            {
                SaveManager.SaveMusicVolume(value);
                // Before any music has played, only the saved value changes; PlayMusic reads it
                // when it starts a track.
                if (music != null)
                {
                    music.volume = value;
                }
            }
        }

        public static float soundVolume
        {
            get { return SaveManager.GetSoundVolume(); }
            // Not applied to a source; PlaySound multiplies it into each shot's volume.
            set { SaveManager.SaveSoundVolume(value); }
        }

        public static bool isOnVibrate
        {
            // Stored as an int: 1 means on, and any other value means off.
            get { return SaveManager.GetVibrate() == 1; }
            set { SaveManager.SaveVibrate(value ? 1 : 0); }
        }

        /// <summary>Makes (again, if destroyed) the object holding the music and sound sources.</summary>
        static void init()
        {
            if (!audioObject)
            {
                audioObject = new GameObject("MyTools");
                Object.DontDestroyOnLoad(audioObject);
                music = audioObject.AddComponent<AudioSource>();
                sound = audioObject.AddComponent<AudioSource>();
            }
        }

        public static void PlayMusic(string name, bool loop)
        {
            init();
            curMusicName = name;
            // The old track stops first, so a missing new clip leaves silence rather than the
            // previous music; curMusicName is set even then.
            music.Stop();
            music.clip = Resources.Load(name) as AudioClip;
            music.loop = loop;
            music.volume = musicVolume;
            if (music.clip != null)
            {
                music.Play();
            }
        }

        public static void PlaySound(string name, float volume, float pitch)
        {
            AudioClip clip = Resources.Load(name) as AudioClip;
            if (clip == null)
            {
                return;
            }
            init();
            sound.pitch = pitch;
            // The effective level is volume times the saved sound volume, e.g. 0.8 with a setting
            // of 0.5 plays at 0.4.
            sound.PlayOneShot(clip, volume * soundVolume);
        }

        /// <summary>Vibrates only when vibration is on.</summary>
        public static void Vibrate()
        {
            if (isOnVibrate)
            {
                Handheld.Vibrate();
            }
        }
    }
}
