/*
 * Fades in a randomly chosen gameplay clip at start. On Death it fades the current music out, then
 * fades in the death clip. Both fades step volume by 0.1 every 0.1 seconds, so a full fade with
 * maxVolume 1 takes about a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public AudioClip[] audioClipsGameplay;
    public AudioClip audioClipDeath;

    [Range(0,1)]
    public float maxVolume = 1;

    [Range(0,2)]
    public float fadeDuration = 1.5f;
    AudioSource audioSource;

    bool isPlayerDead;
    
    PlayerController player;
    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        player = FindObjectOfType<PlayerController>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Random.Range with int bounds excludes the upper bound, so the index always falls inside
        // the array.
        int audioID = Random.Range(0, audioClipsGameplay.Length);
        StartCoroutine(StartMusic(audioClipsGameplay[audioID]));
    }
    public void Death()
	{
        StartCoroutine(DeathMusic());
	}

    IEnumerator StartMusic(AudioClip clip)
	{
        audioSource.clip = clip;
        audioSource.volume = 0;
        audioSource.Play();

        Debug.Log("Selected Music is : " + clip.name);

		for (float i = 0; i <= maxVolume; i+= 0.1f)
		{
            audioSource.volume = i;
            yield return new WaitForSeconds(0.1f);
		}
	}

    /// <summary>
    /// StartMusic for the death clip begins only after this fade-out loop ends and the source is
    /// stopped, so the clips swap at silence.
    /// </summary>
    IEnumerator DeathMusic()
	{
        for (float i = maxVolume; i >= 0; i -= 0.1f)
        {
            audioSource.volume = i;
            yield return new WaitForSeconds(0.1f);
        }
        audioSource.Stop();

        StartCoroutine(StartMusic(audioClipDeath));
    }
}
