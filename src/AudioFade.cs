/*
 * Fades an AudioSource between 0 and audioVolumeMax in about one second, because each frame
 * changes currentVolume by deltaTime times audioVolumeMax. Starting one fade stops the other by
 * name. Both fades continue from the shared currentVolume, so a fade reversed midway resumes from
 * the current level.
 */
using System.Collections;
using UnityEngine;

public class AudioFade : MonoBehaviour {
    public float audioVolumeMax;

    public AudioSource audioSource;

    private float currentVolume;

    public void FadeInVolume() {
        StopCoroutine("FadeOutVolumeCoroutine");
        StartCoroutine("FadeInVolumeCoroutine");
    }
	public void FadeOutVolume() {
		StopCoroutine("FadeInVolumeCoroutine");
		StartCoroutine("FadeOutVolumeCoroutine");
	}

	IEnumerator FadeInVolumeCoroutine()  {
        while (currentVolume <= audioVolumeMax) {
            audioSource.volume = currentVolume;
            currentVolume += Time.deltaTime * audioVolumeMax;
            yield return null;
        }
        yield return null;
    }
	IEnumerator FadeOutVolumeCoroutine()  {
		while (currentVolume > 0) {
			audioSource.volume = currentVolume;
			currentVolume -= Time.deltaTime * audioVolumeMax;
			yield return null;
		}
		audioSource.volume = 0;
		yield return null;
	}
}
