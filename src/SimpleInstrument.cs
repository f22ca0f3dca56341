using UnityEngine;

/// <summary>
/// An instrument page: each key's button plays its note on the page's AudioSource.
/// </summary>
public class SimpleInstrument : MonoBehaviour {
    public AudioSource audioSource;
    public AudioClip[] notes;

    public void PlayNote(int key) {
        audioSource.PlayOneShot(notes[key]);
    }
}
