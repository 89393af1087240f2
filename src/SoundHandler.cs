/*
 * Plays background music, switching the clip to game audio on login and to login audio on logout.
 * The mute state persists as the "Volume" player preference, restored in Start and rewritten by
 * ToggleSound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundHandler : MonoBehaviour
{

    public AudioClip gameAudio;
    public AudioClip loginAudio;
    public Sprite imgMuted;
    public Sprite imgNormal;
    public Image btnToggle;

    public bool SoundOn = true;

    AudioSource audioPlayer;

    public void Start()
    {
        audioPlayer = GetComponent<AudioSource>();
        // PlayerPrefs.GetFloat returns 0 when the key is absent, so a first run starts muted.
        audioPlayer.volume = PlayerPrefs.GetFloat("Volume");

        // The flag is derived from the stored volume so ToggleSound flips from the right state.
        if (audioPlayer.volume == 0)
            SoundOn = false;
        else
            SoundOn = true;

        LoginHandler.onLoginSuccess += ChangeToInGame;
        Logout.onLogOut += ChangeToLogin;
    }

    void OnDestroy()
    {
        LoginHandler.onLoginSuccess -= ChangeToInGame;
        Logout.onLogOut -= ChangeToLogin;
    }

    public void ChangeToInGame()
    {
        audioPlayer.clip = gameAudio;
        audioPlayer.Play();
    }
    public void ChangeToLogin()
    {
        audioPlayer.clip = loginAudio;
        audioPlayer.Play();
    }
    public void ToggleSound()
    {
        SoundOn = !SoundOn;

        if (SoundOn)
        {
            // Unmuting always restores a fixed 0.1 volume, regardless of any earlier level.
            PlayerPrefs.SetFloat("Volume", 0.1f);
            audioPlayer.volume = 0.1f;

            btnToggle.sprite = imgNormal;
        }
        else
        {
            PlayerPrefs.SetFloat("Volume", 0);
            audioPlayer.volume = 0;

            btnToggle.sprite = imgMuted;
        }
    }
}
