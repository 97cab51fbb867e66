/*
 * Drives one ambient AudioSource through a static Instance set in Awake. CheckAmbientState starts
 * or stops playback from the user setting. The fade methods tween the volume with LeanTween and
 * keep the tween id, so a new fade cancels the one still running.
 */
using UnityEngine;

public class AmbiantSound: MonoBehaviour {
	public static AmbiantSound Instance;
	AudioSource m_AudioSource;
	int ltid = -1;

	void Awake () {
		Instance = this;
		m_AudioSource = this.GetComponent<AudioSource>();
	}

	void Start () {
		CheckAmbientState ();
	}

	public void CheckAmbientState () {
		if (!UserConfig.AmbiantSound) {
			m_AudioSource.Stop ();
		} else {
			if (!m_AudioSource.isPlaying) {
				m_AudioSource.Play ();
			}
		}
	}

	public void FadeInVolume (float duration) {
		// Fades up to whatever volume the source has at call time, so calling it mid-fade ends at
		// that partial volume.
		FadeVolume (0f, m_AudioSource.volume, duration);
	}

	public void FadeVolume (float fromVolume, float toVolume, float duration) {
		if (ltid != -1) {
			LeanTween.cancel (ltid);
		}
		ltid = LeanTween.value (this.gameObject, updateVolume, fromVolume, toVolume, duration).id;
	}

	void updateVolume (float v) {
		m_AudioSource.volume = v;
	}
}
