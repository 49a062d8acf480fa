/*
 * Holds one order: its number, an absolute deadline in Time.time seconds, and requests that merge
 * repeated items into a count.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Order
{
  public int number;
  public float deadline;
  public List<OrderRequest> items = new List<OrderRequest>();
  public bool completed;

  public Order(int _number) {
    number = _number;
  }

  /// <summary>
  /// Repeating an item raises its amount, so picking the same item twice yields one request with
  /// amount 2.
  /// </summary>
  public void AddToOrder(string _item) {
    foreach (OrderRequest o in items)
    {
      if (o.item == _item) {
        o.amount++;
        return;
      }
    }
    items.Add(new OrderRequest(_item, 1));
  }
}

[System.Serializable]
public class OrderRequest {
  public string item = "";
  public int amount;

  public OrderRequest(string _item, int _amount) {
    item = _item;
    amount = _amount;
  }
}
