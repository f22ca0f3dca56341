/*
 * Plays the game's sound effects by name: each Awake overwrites the static instance, and each
 * method passes a clip to AudioSources.instance's effect source, which must already be set.
 */
using UnityEngine;

namespace JigsawPro
{
    /// <summary>
    /// The sound effects, set in the scene; each plays on the sound-effect source.
    /// </summary>
    public class AudioClips : MonoBehaviour
    {
        public static AudioClips instance;
        public AudioClip buttonClip;
        public AudioClip poppingBubbleClip;
        public AudioClip[] jigsawClips;

        void Awake()
        {
            instance = this;
        }

        public void ButtonSFX()
        {
            Play(buttonClip);
        }

        public void PlayPoppingBubbleSFX()
        {
            Play(poppingBubbleClip);
        }

        public void JigsawSFX(string name)
        {
            // Every clip whose name matches plays, so a duplicated name plays twice and an unknown
            // name plays nothing.
            foreach (AudioClip clip in jigsawClips)
            {
                if (clip.name == name)
                {
                    Play(clip);
                }
            }
        }

        void Play(AudioClip clip)
        {
            AudioSources.instance.sfxAudioSource.PlayOneShot(clip);
        }
    }
}
