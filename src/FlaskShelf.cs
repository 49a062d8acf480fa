using UnityEngine;

public class FlaskShelf : MonoBehaviour
{
  #region Variables
  #region Serializable
  [SerializeField] private GameObject flask;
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
  /// Spawns a new flask at the player's hand and makes it the held item; the shelf never runs out.
  /// </summary>
  public void Interact(PlayerController _player)
  {
    GameObject flaskSpawn = Instantiate(flask, _player.GetHand().position, Quaternion.Euler(-90f, 0f, 0f));
    // Assigns through the static instance rather than _player, so this assumes only one player
    // exists.
    PlayerController.instance.holdingItem = flaskSpawn.GetComponent<Item>();
    PlayerController.instance.holdingItem.Hold();
  }
  #endregion Functions
}
