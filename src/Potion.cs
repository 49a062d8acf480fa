/*
 * A potion item whose visible flask model and identifier suffix are chosen by SetFlaskType.
 */
using UnityEngine;

public class Potion : Item
{
  #region Variables
  #region SerializeField
  [SerializeField] private GameObject[] flasks;
  #endregion SerializeField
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
  /// Hides every flask, then shows one by index and appends its suffix; an unrecognised type leaves
  /// all flasks hidden and the identifier unchanged. flasks needs at least three entries.
  /// </summary>
  public void SetFlaskType(string type) {
    foreach (GameObject f in flasks)
    {
      f.SetActive(false);
    }
    switch (type) {
      case "flask_conical":
        flasks[0].SetActive(true);
        identifier += "_conical";
        break;
      case "flask_cuboid":
        flasks[1].SetActive(true);
        identifier += "_cuboid";
        break;
      case "flask_round":
        flasks[2].SetActive(true);
        identifier += "_round";
        break;
    } 
  }

  #endregion Functions
}
