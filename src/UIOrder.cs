using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// One order card: shows the number, the requested item icons and a live countdown.
/// </summary>
public class UIOrder : MonoBehaviour
{
  #region Variables
  #region Serializable
  [SerializeField] private TextMeshProUGUI orderNumber;
  [SerializeField] private TextMeshProUGUI orderDeadline;
  [SerializeField] private Transform orderRequests;
  #endregion Serializable
  #region Public
  public int number;
  #endregion Public
  #region Private
  private float deadline;
  #endregion Private
  #endregion Variables

  #region Events
  #endregion Events
  // Start is called before the first frame update
  void Start()
  {
    
  }

  // Update is called once per frame
  void Update()
  {
    // Refreshed every frame so the countdown stays current.
    orderDeadline.text = CalculateDeadline(deadline);
  }

  #region Functions
  public void SetUp(int number, float deadline, List<OrderRequest> requirements) {
    // Pads to three digits, e.g. 7 shows as "Order #007".
    orderNumber.text = "Order #" + PadInt(number,3);
    this.number = number;
    foreach (OrderRequest request in requirements)
    {
      GameObject r = Instantiate(Resources.Load("Prefabs/Interface/Request", typeof(GameObject)), orderRequests) as GameObject;
      r.GetComponent<UIOrderRequest>().SetIcon(request.item);
    }
    orderDeadline.text = CalculateDeadline(deadline);
    this.deadline = deadline;
  }

  public string CalculateDeadline(float deadline) {
    // Once the deadline passes, timeleft is negative and the parts show as negative values.
    float timeleft = deadline - Time.time;
    int minutes = (int)(timeleft / 60);
    // For 125.7 seconds left: minutes = 2, seconds = 125 - 120 = 5, shown as "2:05".
    int seconds = (int)timeleft - minutes * 60;
    return minutes + ":" + PadInt(seconds,2);
  }

  /// <summary>
  /// Builds a format such as "{0:00}", one zero per digit, padding number to at least that many digits.
  /// </summary>
  private static string PadInt(int number, int digits)
  {
          //String Padding
  string result = "{0:";
  for (int i = 0; i < digits; i++)
      result += "0";
  result = result + "}";
  return string.Format(result, number);
  }
  #endregion Functions
}
