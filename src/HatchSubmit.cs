/*
 * Runs the submit hatch: Submit closes it, plays a sound and starts SubmitOrder, which gathers
 * every Item collider within radius 1 of hatchCheckPosition and passes them to
 * GameController.SubmitOrder. One second later those items are destroyed whether or not an order
 * matched, and a second after that the hatch reopens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HatchSubmit : MonoBehaviour
{
  #region Variables
  #region Serializable
  [SerializeField] private Transform hatchCheckPosition;
  [SerializeField] private Animator animator;
  [SerializeField] private AudioSource audioSource;
  [SerializeField] private AudioClip clipClose;
  #endregion Serializable
  #region Public
  /// <summary>
  /// True from Submit until the hatch reopens; HatchLever reads it to refuse a second submission.
  /// </summary>
  public bool submitting;
  #endregion Public
  #endregion Variables

  #region Events
  // Start is called before the first frame update
  void Start()
  {
    animator.SetBool("Closed", false);
  }

  // Update is called once per frame
  void Update()
  {
    
  }
  #endregion Events

  #region Functions
  public void Submit() {
    submitting = true;
    animator.SetBool("Closed", true);
    audioSource.PlayOneShot(clipClose, AudioManager.instance.volumeSound);
    StartCoroutine(SubmitOrder());
  }
  #endregion Functions

  private IEnumerator SubmitOrder() {
    // Items are collected once, before the delays, so anything dropped in afterwards is neither
    // checked nor destroyed.
    Collider[] hitColliders = Physics.OverlapSphere(hatchCheckPosition.position, 1f);
    List<Item> items = new List<Item>();

    foreach (var collider in hitColliders) {
      Item item = collider.GetComponent<Item>();
      if (item) {
        Debug.Log("Submitting Item: " + item.identifier);
        items.Add(item);
      }
    }

    // Check for completed orders
    GameController.instance.SubmitOrder(items);

    yield return new WaitForSeconds(1f);
    
    // Destroy items
    foreach (Item item in items)
    {
      Destroy(item.gameObject);
    }

    yield return new WaitForSeconds(1f);

    animator.SetBool("Closed", false);
    submitting = false;
    yield return null;
  }
}
