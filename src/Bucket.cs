/*
 * An item that can hold water: Fill and Empty switch the filled flag and the water object's
 * visibility together, and hitting a Floor-tagged object plays a collision sound at the shared
 * sound volume.
 */
using UnityEngine;

public class Bucket : Item
{
  #region Variables
  #region Serializable
  [SerializeField] private GameObject water;
  [SerializeField] private AudioSource audioSource;
  [SerializeField] private AudioClip clipCollision;
  #endregion Serializable
  #region Public Variables
  public bool filled;
  #endregion Public Variables
  #endregion Variables
  // Start is called before the first frame update
  void Start()
  {
    // The water starts hidden, whatever filled was set to.
    water.SetActive(false);
  }

  // Update is called once per frame
  void Update()
  {
    
  }

  #region Functions
  public void Fill()
  {
    if (!filled)
    {
      filled = true;
      water.SetActive(true);
    }
  }

  public void Empty()
  {
    if (filled)
    {
      filled = false;
      water.SetActive(false);
    }
  }
  #endregion Functions

  private void OnCollisionEnter(Collision other) {
    if (other.gameObject.CompareTag("Floor")) {
      audioSource.PlayOneShot(clipCollision, AudioManager.instance.volumeSound);
    }
  }
}
