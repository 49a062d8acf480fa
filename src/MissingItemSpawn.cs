using UnityEngine;

/// <summary>
/// Plays the spawn effect and sound; it does not create anything itself.
/// </summary>
public class MissingItemSpawn : MonoBehaviour
{
  #region Variables
  #region Serializable
  [SerializeField] private ParticleSystem particleSystem;
  [SerializeField] private AudioSource audioSource;
  [SerializeField] private AudioClip clipSpawn;
  #endregion Serializable
  #endregion Variables
  // Start is called before the first frame update
  void Start()
  {
    
  }

  // Update is called once per frame
  void Update()
  {
    
  }
  public void Spawn() {
    particleSystem.Play();
    audioSource.PlayOneShot(clipSpawn, AudioManager.instance.volumeSound);
  }
}
