/*
 * A Unity component that exposes static controls over two audio managers, one for music and one
 * for sound effects, through the last instance that ran Awake. Awake names the managers and loads
 * their on/off flags from PlayerPrefs, defaulting to on. Changing a flag, or the app pausing,
 * writes both flags back. Every static member expects an instance to have already run Awake.
 */
using System;
using RennoTo.Inner;
using UnityEngine;

namespace RennoTo
{
    public class KAudio : MonoBehaviour
    {
        public static string DefaultMusic { get; set; }
		public KAudioMgr musMgr;
		public KAudioMgr sfxMgr;

        protected static KAudio _instance;
        protected static bool _enable;

        public static bool musicEnable {
            get{
                return _instance.musMgr.enable;
            }
            set{
                _instance.musMgr.enable = value;
                _instance.Save();
            }
        }

		public static bool sfxEnable {
			get {
                return _instance.sfxMgr.enable;
			}
			set {
                _instance.sfxMgr.enable = value;
                _instance.Save();
			}
		}

        void Awake()
        {
			_instance = this;
            musMgr.mgrName = "music";
            sfxMgr.mgrName = "sfx";

            // A stored 1 or a missing key means enabled, and any other stored value means
            // disabled.
            musMgr.enable = (PlayerPrefs.GetInt(musMgr.mgrName,1) ==1);
            sfxMgr.enable = (PlayerPrefs.GetInt(sfxMgr.mgrName,1)==1);

        }

		void Start () {
			
		}


        void OnApplicationPause(bool pause)
        {
            if(pause)
            {
                Save();
            }
        }

        void Save()
        {
            // The keys are the manager names set in Awake, so this relies on Awake having run.
            PlayerPrefs.SetInt(musMgr.mgrName,musicEnable?1:0);
            PlayerPrefs.SetInt(sfxMgr.mgrName,sfxEnable?1:0);
        }

        public static void PlayMusic(string name=null,UInt64 delay=0)
        {
            _instance.musMgr.Play(name,delay);
        }

        public static void StopMusic(string name)
        {
            _instance.musMgr.Stop(name);
        }

        public static void PlaySFX(string name, UInt64 delay = 0)
        {
            _instance.sfxMgr.Play(name, delay);
        }

        public static void StopSFX(string name=null)
        {
            _instance.sfxMgr.Stop(name);
           
        }

        public static void SetMaxSFX( int max)
        {
            _instance.sfxMgr.SetMax(max);
        }


    }

}
