using UnityEngine;

public class HatchLever : MonoBehaviour
{
  #region Variables
  #region Serializable
  [SerializeField] private HatchSubmit hatch;
  #endregion Serializable
  #endregion Variables

  #region Events
  // Start is called before the first frame update
  void Start()
  {
    
  }

  // Update is called once per frame
  void Update()
  {
    
  }
  #endregion Events

  #region Functions
  /// <summary>
  /// Blocks a second submission while the hatch is still closing and clearing items.
  /// </summary>
  public void Interact(PlayerController _player) {
    if (!hatch.submitting) {
      hatch.Submit();
    } else {
      MenuController.instance.ShowError("Your order has already been submitted");
    }
  }
  #endregion Functions
}
