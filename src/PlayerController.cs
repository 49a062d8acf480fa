using UnityEngine;

/// <summary>
/// The first-person player: walks and looks while the game runs and the pause menu is shut, and acts on what the
/// camera looks at within reach.
/// </summary>
public class PlayerController : MonoBehaviour
{
  #region Variables
  #region Static
  public static PlayerController instance;
  #endregion Static
  #region Serializable
  [SerializeField] private Transform playerCamera;
  [SerializeField] private Transform hand;
  [SerializeField] private float speed = 2f;
  [SerializeField] private float reach = 2.5f;
  #endregion Serializable
  #region Public
  public Item holdingItem;
  public bool inInteraction;
  public bool cameraLocked;
  public bool movementLocked;
  public float sensitivityOption = 1f;
  #endregion Public
  #region Private
  private ControlManager controls;
  private ControlManager.PlayerActions _playerActions;
  #endregion Private
  #endregion Variables

  #region Events
  void Awake()
  {
    if (instance == null)
    {
      instance = this;
    }

    controls = new ControlManager();
    _playerActions = controls.Player;

    _playerActions.Interact.performed += _ => Interact();
    _playerActions.Drop.performed += _ => Drop();
  }

  void OnEnable()
  {
    controls.Enable();
  }

  void OnDestroy()
  {
    controls.Disable();
  }

  // Update is called once per frame
  void Update()
  {
    // The body turns left and right, the camera up and down.
    if (CanAct() && !cameraLocked)
    {
      Vector2 look = _playerActions.Look.ReadValue<Vector2>() * sensitivityOption;
      transform.Rotate(0f, look.x, 0f);
      playerCamera.Rotate(-look.y, 0f, 0f);
    }
    if (CanAct() && !movementLocked)
    {
      Vector2 move = _playerActions.Move.ReadValue<Vector2>();
      transform.position = transform.position + (transform.forward * move.y + transform.right * move.x) * speed * Time.deltaTime;
    }
    if (holdingItem != null)
    {
      holdingItem.FollowHand(hand.position);
    }
  }
  #endregion Events

  #region Functions
  public Transform GetHand()
  {
    return hand;
  }

  private bool CanAct()
  {
    return GameController.instance.IsRunning() && !MenuController.instance.menuOpen;
  }

  private void Interact()
  {
    if (!CanAct() || !Physics.Raycast(playerCamera.position, playerCamera.forward, out RaycastHit hit, reach))
    {
      return;
    }
    HatchLever lever = hit.collider.GetComponent<HatchLever>();
    FlaskShelf shelf = hit.collider.GetComponent<FlaskShelf>();
    Cauldron cauldron = hit.collider.GetComponent<Cauldron>();
    Item item = hit.collider.GetComponent<Item>();
    Bucket bucket = holdingItem as Bucket;
    if (lever)
    {
      lever.Interact(this);
    }
    else if (shelf && holdingItem == null)
    {
      shelf.Interact(this);
    }
    else if (cauldron && bucket)
    {
      cauldron.AddWater(bucket);
    }
    else if (cauldron && holdingItem != null && holdingItem.identifier.StartsWith("flask_"))
    {
      cauldron.RemovePotion(holdingItem);
    }
    else if (hit.collider.CompareTag("Water") && bucket)
    {
      bucket.Fill();
    }
    else if (item && holdingItem == null)
    {
      holdingItem = item;
      holdingItem.Hold();
    }
  }

  private void Drop()
  {
    if (CanAct() && holdingItem != null)
    {
      holdingItem.Released();
      holdingItem = null;
    }
  }
  #endregion Functions
}
