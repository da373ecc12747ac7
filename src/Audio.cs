using System;
using System.Collections.Generic;
using UnityEngine;

namespace BlockBlastTwo
{
    public class Audio : MonoBehaviour
    {
        public static Audio instance;
        public List<AudioClip> Clips = new List<AudioClip>();

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Plays the clip of that name on a source of this object that is not playing, a new one
        /// when all are. Returns null when no clip has that name.
        /// </summary>
        public AudioSource playSound(string name, float volume)
        {
            AudioClip clip = Clips.Find(c => c.name == name);
            if (clip == null)
            {
                return null;
            }

            AudioSource source = Array.Find(GetComponents<AudioSource>(), s => !s.isPlaying);
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
            }
            source.clip = clip;
            source.volume = volume;
            source.Play();
            return source;
        }
    }
}
