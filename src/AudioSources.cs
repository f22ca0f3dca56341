using UnityEngine;

namespace JigsawPro
{
    /// <summary>
    /// The music and the sound-effect sources, set in the scene and kept across scenes.
    /// </summary>
    public class AudioSources : MonoBehaviour
    {
        public static AudioSources instance;
        public AudioSource musicAudioSource;
        public AudioSource sfxAudioSource;

        void Awake()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public AudioSource MusicAudioSource()
        {
            return musicAudioSource;
        }
    }
}
