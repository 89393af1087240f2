using UnityEngine;
using UnityEngine.UI;

// attach to buttons to have them play a sound when clicked
public class AudioPlayer : MonoBehaviour
{
    public AudioClip clip;

    // Use this for initialization
    void Awake()
    {
        // Needs a Button on the same object, or this throws.
        GetComponent<Button>().onClick.AddListener(() => { PlayAudio(); });
    }

    void PlayAudio()
    {
        SoundManager.Instance.GetAudioSource().PlayOneShot(clip);
    }
}
