using UnityEngine;

/// <summary>
/// Counts what happens in a game, such as the items thrown in the bin.
/// </summary>
public class StatisticsController : MonoBehaviour
{
  #region Variables
  #region Static
  public static StatisticsController instance;
  #endregion Static
  #region Public
  public int itemsDestroyed;
  #endregion Public
  #endregion Variables

  #region Events
  void Awake()
  {
    if (instance == null)
    {
      instance = this;
    }
  }
  #endregion Events
}
