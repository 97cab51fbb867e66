/*
 * Broadcasts a sound's loudness and grid cell to every handler of a static event, and does nothing
 * when no handler is attached. The Vector3 overload truncates coordinates, and handlers stay
 * registered until they remove themselves.
 */
using UnityEngine;
using UnityEngine.Networking;


public class GridSound : GridElement {
	public delegate void SoundPlayedEvent(SoundLoudness loudness, int x, int y, int z);//STATIC PROBLEMS ON SCENE CHANGE
	public static event SoundPlayedEvent OnSoundPlay;

	public static void MakeSound(SoundLoudness loudness, Vector3 t) {
		if (OnSoundPlay != null) {
			OnSoundPlay (loudness, (int)t.x, (int)t.y, (int)t.z);
		}
	}

	public static void MakeSound(SoundLoudness loudness, int x, int y, int z) {
		if (OnSoundPlay != null) {
			OnSoundPlay (loudness, x, y, z);
		}
	}
}
