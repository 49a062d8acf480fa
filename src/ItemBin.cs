using UnityEngine;

/// <summary>
/// Destroys any item that collides with it and counts it in the statistics; objects without an Item
/// are left alone.
/// </summary>
public class ItemBin : MonoBehaviour
{
  #region Variables
  #region Serializable
  [SerializeField] private Collider binCollider;
  [SerializeField] private AudioSource audioSource;
  [SerializeField] private AudioClip clipEvaportate;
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

  private void OnCollisionEnter(Collision other) {
    if (other.gameObject.GetComponent<Item>()) {
      Destroy(other.gameObject);
      audioSource.PlayOneShot(clipEvaportate, AudioManager.instance.volumeSound);
      StatisticsController.instance.itemsDestroyed++;
    }
  }
}
