using UnityEngine;

/// <summary>
/// Plays a clip by its name through the AudioSource beside it.
/// </summary>
public class SoundManager : Singleton<SoundManager> {

    public AudioClip[] clips;

    public void playSound(string id) {
        foreach (AudioClip clip in clips) {
            if (clip.name == id)
                GetComponent<AudioSource>().PlayOneShot(clip);
        }
    }
}
