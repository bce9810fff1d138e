using System;
using System.Collections.Generic;
using UnityEngine;

namespace RennoTo.Inner
{
    /// <summary>
    /// Plays clips by their Resources path through AudioSources on its own GameObject. KAudio keeps
    /// one for music (isMusic set) and one for sound effects.
    /// </summary>
    public class KAudioMgr : MonoBehaviour
    {
        /// <summary>
        /// Music loops on a single source, and a null name plays KAudio.DefaultMusic.
        /// </summary>
        public bool isMusic = false;

        public string mgrName;

        protected bool _enable = true;
        protected int max = 5;
        protected List<AudioSource> sources = new List<AudioSource>();

        /// <summary>
        /// Switching off stops everything that plays, and nothing plays until it is switched on
        /// again.
        /// </summary>
        public bool enable
        {
            get { return _enable; }
            set
            {
                _enable = value;
                if (!_enable)
                {
                    Stop(null);
                }
            }
        }

        /// <summary>
        /// The delay is Unity's AudioSource.Play delay, in samples at 44100 Hz.
        /// </summary>
        public void Play(string name, UInt64 delay = 0)
        {
            if (!_enable)
            {
                return;
            }
            if (isMusic && name == null)
            {
                name = KAudio.DefaultMusic;
            }
            AudioSource source = GetSource();
            source.clip = KAssets.Load<AudioClip>(name);
            source.loop = isMusic;
            source.Play(delay);
        }

        /// <summary>
        /// Stops the sources playing the named clip; a null name stops them all.
        /// </summary>
        public void Stop(string name)
        {
            AudioClip clip = name == null ? null : KAssets.Load<AudioClip>(name);
            foreach (AudioSource s in sources)
            {
                if (name == null || s.clip == clip)
                {
                    s.Stop();
                }
            }
        }

        /// <summary>
        /// Sound effects play on at most max sources at once; music always has one.
        /// </summary>
        public void SetMax(int max)
        {
            this.max = max;
        }

        /// <summary>
        /// Takes a free source, or adds one while under the limit. When all are busy, the source
        /// played longest ago is moved to the end of the list and taken over.
        /// </summary>
        protected AudioSource GetSource()
        {
            AudioSource source = sources.Find(s => !s.isPlaying);
            if (source == null && sources.Count < (isMusic ? 1 : max))
            {
                source = gameObject.AddComponent<AudioSource>();
            }
            else
            {
                if (source == null)
                {
                    source = sources[0];
                }
                sources.Remove(source);
            }
            sources.Add(source);
            return source;
        }
    }
}
