/*
 * Shows or hides a tutorial panel and plays a matching clip through the AudioSource that
 * RequireComponent guarantees; Start caches that source, and both public methods skip the panel
 * and the sound when no panel is assigned.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TutorialBookController : MonoBehaviour
{
    [Header("UI References")]
    public GameObject tutorialPanel;

    [Header("Audio")]
    public AudioClip openSound;
    public AudioClip closeSound;
    [Range(0f, 1f)]
    public float soundVolume = 1f;

    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.playOnAwake = false;
    }

    public void OpenTutorial()
    {
        if (tutorialPanel != null)
        {
            tutorialPanel.SetActive(true);
            PlaySound(openSound);
        }
    }

    public void CloseTutorial()
    {
        if (tutorialPanel != null)
        {
            tutorialPanel.SetActive(false);
            PlaySound(closeSound);
        }
    }

    private void PlaySound(AudioClip clip)
    {
        // A missing clip, or a call made before Start has cached the source, stays silent.
        if (clip != null && audioSource != null)
        {
            audioSource.PlayOneShot(clip, soundVolume);
        }
    }
}
