using UnityEngine;
using UnityEngine.UI;

public class UIOrderRequest : MonoBehaviour
{
  #region Variables
  #region Serializable
  [SerializeField] private Image icon;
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
  #region Functions
  /// <summary>
  /// The sprite is loaded by the item identifier, so every orderable identifier needs a matching
  /// sprite under Resources/Interface/Items.
  /// </summary>
  public void SetIcon(string item) {
    icon.sprite = Instantiate(Resources.Load("Interface/Items/" + item, typeof(Sprite))) as Sprite;
  }
  #endregion Functions
}
