using UnityEngine;

/// <summary>
/// Holds the chosen game mode across scene loads, so the menu choice survives reloading the Main
/// scene.
/// </summary>
public class GameStateController : MonoBehaviour
{
  #region Variables
  #region Static
  public static GameStateController stateController;
  #endregion Static
  #region Public
  public GameState state;
  #endregion Public
  #endregion Variables

  #region Events
  void Awake() {
    if (stateController == null) {
      stateController = this;
    } else {
      // Duplicates from a reloaded scene are destroyed so the first controller keeps its state.
      Destroy(gameObject);
    }
    DontDestroyOnLoad(gameObject);
  }
  // Start is called before the first frame update
  void Start()
  {
    
  }

  // Update is called once per frame
  void Update()
  {
    
  }
  #endregion Events
}
