using UnityEngine;

/// <summary>
/// Exposes the AudioSource on its own GameObject through a first-wins singleton set in Awake.
/// </summary>
public class SoundManager : MonoBehaviour {

    private static SoundManager instance;

    public static SoundManager Instance
    {
        get
        {
            return instance;
        }

        set
        {
            instance = value;
        }
    }
    public AudioSource GetAudioSource()
    {
        // Looked up on each call rather than cached.
        return GetComponent<AudioSource>();
    }
    void Awake()
    {
        if (SoundManager.Instance == null)
            SoundManager.Instance = this;
    }
}
