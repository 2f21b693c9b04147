/*
 * Keeps the last awakened instance static, so other scripts can stop its menu music.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioSource MainMenuSound;

    void Awake()
    {
        Instance = this;
    }

    public void StopMainMenuSound()
    {
        MainMenuSound.Stop();
    }
}
