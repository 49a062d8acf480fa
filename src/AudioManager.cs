using UnityEngine;

public class AudioManager : MonoBehaviour {
    public static AudioManager instance;
    [SerializeField] private AudioSource music;
    [SerializeField] public float volumeSound = 1;
    [SerializeField] public float volumeMusic = 1;

    /// <summary>
    /// Only the first instance registers itself; a later copy leaves the existing one in place and
    /// stays alive.
    /// </summary>
    private void Awake() {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }

    public void SetMusicVolume(float volume) {
        volumeMusic = volume;
        music.volume = volume;
    }
    /// <summary>
    /// Only stored here; other scripts read volumeSound each time they play, so this volume applies
    /// from their next sound.
    /// </summary>
    public void SetSoundVolume(float volume) {
        volumeSound = volume;
    }
}
