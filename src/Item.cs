using UnityEngine;

/// <summary>
/// Base for anything the player can pick up; identifier is what orders are matched against.
/// </summary>
public class Item : MonoBehaviour
{
  #region Serializable
  public string identifier;
  #endregion Serializable
  #region Public
  public bool isIngredient;
  #endregion Public
  #region Events
  // Start is called before the first frame update
  void Start()
  {
    
  }
  
  // Update is called once per frame
  void Update()
  {

  }

  void FixedUpdate()
  {

  }
  #endregion Events

  #region Functions
  /// <summary>
  /// -90 on X is the upright pose these models need.
  /// </summary>
  public void OnSpawn()
  {
    // Rest rotation of object, account for weird import errors
    transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
  }
  public void Hold()
  {
    // Disable collider and gravity
    GetComponent<Collider>().enabled = false;
    // Collider and gravity are turned off so the held item does not push or fall away from the
    // hand.
    GetComponent<Rigidbody>().useGravity = false;
    FaceUpright();
  }

  public void Released()
  {
    // Turn collider and gravity back on
    GetComponent<Collider>().enabled = true;
    GetComponent<Rigidbody>().useGravity = true;
  }

  public void FaceUpright()
  {
    transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
  }

  public void FollowHand(Vector3 _hold)
  {
    // Smoothly follow holding position
    if (Vector3.Distance(transform.position, _hold) < 0.8f)
    {
      GetComponent<Rigidbody>().MovePosition(_hold);
      transform.position = _hold;
    } else {
      // Further away, it moves at 10 units per second toward the hand.
      GetComponent<Rigidbody>().MovePosition(Vector3.MoveTowards(GetComponent<Rigidbody>().position, _hold, 10f * Time.deltaTime));
    }
  }
  #endregion Functions
}
