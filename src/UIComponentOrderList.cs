/*
 * Keeps the on-screen order cards: AddOrder spawns one from the Prefabs/Interface/Order resource
 * under this object, and ClearOrder removes a card by its order number.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class UIComponentOrderList : MonoBehaviour
{
  #region Variables
  #region Serializable
  [SerializeField] private List<UIOrder> orders;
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
  public void AddOrder(int number, float deadline, List<OrderRequest> requirements) {
    GameObject orderObject = Instantiate(Resources.Load("Prefabs/Interface/Order", typeof(GameObject)), transform) as GameObject;
    orderObject.GetComponent<UIOrder>().SetUp(number, deadline, requirements);
    orders.Add(orderObject.GetComponent<UIOrder>());
  }

  public void ClearOrder(int number) {
    UIOrder theOrder = new UIOrder();
    // If several cards share a number, the last one found is cleared.
    foreach (UIOrder o in orders)
    {
      if (o.number == number) {
        theOrder = o;
      }
    }
    // Order numbers start at 1, so 0 means no card matched.
    if (theOrder.number != 0) {
      Destroy(theOrder.gameObject);
      orders.Remove(theOrder);
    }
  }
  #endregion Functions
}
