using UnityEngine;

/// <summary>
/// Plays the song of the current visual style on this object's AudioSource.
/// </summary>
public class MusicController : MonoBehaviour {

    // One song per visual style, in TileSetHolder's order
    public AudioClip[] songs;

    private AudioSource source;

	void Awake () {
        source = GetComponent<AudioSource>();
	}

    public void SetCurrentSong(int visualStyle)
    {
        source.clip = songs[visualStyle];
        source.Play();
    }

    public void StopSong()
    {
        source.Stop();
    }
}
