/*
 * Runs the order loop of a round: in GAME or TUTORIAL state it posts a first order after three
 * seconds, then generates more on a timer once at least one order has been completed. Orders are
 * shown through uiComponentOrderList, matched against submitted items in SubmitOrder, and removed
 * in Update once flagged completed. If any open order passes its deadline, EndGame freezes the
 * player and shows the end screen. Other classes reach it through the static instance set in
 * Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
  #region Variables
  #region Private
  /// <summary>
  /// Absolute Time.time at which Update may post the next order; it is only read once
  /// ordersCompleted is above zero.
  /// </summary>
  [SerializeField] private float nextOrder = 10f;
  #endregion Private
  #region Static
  public static GameController instance;
  #endregion Static
  #region Serializable
  [SerializeField] private List<string> tier0Items;
  [SerializeField] private List<string> tier1Items;
  [SerializeField] private List<string> tier2Items;
  [SerializeField] private List<string> tier3Items;
  
  [SerializeField] private UIComponentOrderList uiComponentOrderList;

  private bool running;
  private float gameStart;
  [SerializeField] private List<Order> orders;
  [SerializeField] public int ordersGenerated;
  [SerializeField] public int ordersCompleted;
  private List<Order> ordersToComplete;

  [SerializeField] private AudioSource audioSourceOrderComplete;
  [SerializeField] private AudioClip clipDeskBellRing;
  [SerializeField] private AudioClip clipOrderComplete;
  #endregion Serializable
  #endregion Variables

  #region Events
  void Awake()
  {
    // The first GameController to wake becomes the shared instance; later ones leave it untouched.
    if (instance == null)
    {
      instance = this;
    }
  }

  // Start is called before the first frame update
  void Start()
  {
    Debug.Log("Hello World!");
    gameStart = Time.time;
    ordersToComplete = new List<Order>();
    // Any other state, such as MENU, leaves running false, so no orders are made or checked.
    if (GameStateController.stateController.state == GameState.GAME) {
      running = true;
      StartCoroutine(CreateFirstOrder());
    } else if (GameStateController.stateController.state == GameState.TUTORIAL) {
      running = true;
      StartCoroutine(CreateFirstOrder());
    }
  }

  // Update is called once per frame
  void Update()
  {
    // Timed orders start only after the first completion. With fewer than ten completions the gap
    // is 45 to 69 seconds, since integer Random.Range excludes its maximum.
    if (ordersCompleted > 0 && Time.time > nextOrder && running) {
      ordersGenerated++;
      Order order = GenerateOrder();
      orders.Add(order);
      uiComponentOrderList.AddOrder(ordersGenerated, order.deadline, order.items);
      audioSourceOrderComplete.PlayOneShot(clipDeskBellRing, AudioManager.instance.volumeSound);
      if (ordersCompleted < 10) {
        nextOrder = Time.time + Random.Range(45, 70);
      } else {
        // From ten completions the window shrinks as ordersGenerated grows: at 30 it is 15 to 39
        // seconds, and from 50 on it stays at 10 to 19.
        nextOrder = Time.time + Random.Range(Mathf.Clamp(45-ordersGenerated, 10, 45), Mathf.Clamp(70-ordersGenerated, 20, 70));
      }
    }

    // Completed orders are gathered first and removed in a second loop, because removing from
    // orders while enumerating it would throw.
    foreach (Order order in orders)
    {
      if (order.completed) {
        ordersToComplete.Add(order);
        audioSourceOrderComplete.PlayOneShot(clipOrderComplete, AudioManager.instance.volumeSound);
        Debug.Log("Completed Order!");
      }
    }

    foreach (Order order in ordersToComplete)
    {
      orders.Remove(order);
      ordersCompleted++;
      // The first completion schedules the next order three seconds out; each later completion
      // pushes the pending order back by one second.
      if (ordersCompleted == 1) {
        nextOrder = Time.time + 3f;
      } else {
        nextOrder += 1;
      }
    }
    ordersToComplete.Clear();

    if (running) {
      foreach (Order order in orders)
      {
        // A single overdue order is enough to end the round.
        if (order.deadline < Time.time) {
          EndGame();
        }
      }
    }
  }
  #endregion Events

  /// <summary>
  /// Posts order 1 after three seconds; the nextOrder it sets only takes effect once Update sees a
  /// completion.
  /// </summary>
  private IEnumerator CreateFirstOrder() {
    Debug.Log("Creating first order");
    yield return new WaitForSeconds(3f);
    ordersGenerated++;
    Order order = GenerateOrder();
    orders.Add(order);
    uiComponentOrderList.AddOrder(ordersGenerated, order.deadline, order.items);
    audioSourceOrderComplete.PlayOneShot(clipDeskBellRing, AudioManager.instance.volumeSound);
    nextOrder = Time.time + 30;
    yield return null;
  }

  /// <summary>
  /// Chooses contents by ordersGenerated, which callers increment first, so the tutorial order is
  /// number 1. Order 4 skips the tier 2 branch and lands in the two tier 1 branch.
  /// </summary>
  public Order GenerateOrder() {
    Order order = new Order(ordersGenerated);
    // Tutorial Order
    if (ordersGenerated == 1) {
      order.AddToOrder("potion_of_flight_round");
      order.deadline = Time.time + 300;
    }
    // Simple Orders - Generate a single random item order
    else if (ordersGenerated <= 3)
    {
      order.AddToOrder(tier1Items[Random.Range(0, tier1Items.Count)]);
      order.deadline = Time.time + 120;
    }
    // Simple Orders - Generate a single tier 2 order
    else if (ordersGenerated == 5) {
      order.AddToOrder(tier2Items[Random.Range(0, tier2Items.Count)]);
      order.deadline = Time.time + 120;
    }
    // Moderate Orders - Generate two Tier 1 orders
    else if (ordersGenerated < 6)
    {
      order.AddToOrder(tier1Items[Random.Range(0, tier1Items.Count)]);
      order.AddToOrder(tier1Items[Random.Range(0, tier1Items.Count)]);
      order.deadline = Time.time + 90;
    }
    // Difficult Orders - Generate a tier 1 and a tier 2 order
    else if (ordersGenerated < 10)
    {
      order.AddToOrder(tier1Items[Random.Range(0, tier1Items.Count)]);
      order.AddToOrder(tier2Items[Random.Range(0, tier2Items.Count)]);
      // The float range covers 0 to 10, so a tier 3 item is added roughly one time in five.
      if (Random.Range(0f,10f) >= 8f) {
        order.AddToOrder(tier3Items[Random.Range(0, tier3Items.Count)]);
      }
      order.deadline = Time.time + 90;
    }
    // Extreme Orders - Generate tier 1, 2 or 3 orders.
    else {
      // Both the item count and the tier roll run from 1 to 3, because integer Random.Range
      // excludes 4; the default case is tier 3.
      int itemCount = Random.Range(1, 4);
      for (int i = 0; i < itemCount; i++)
      {
        switch (Random.Range(1, 4)) {
          // Add Tier 1
          case 1:
            order.AddToOrder(tier1Items[Random.Range(0, tier1Items.Count)]);
          break;
          // Add Tier 2
          case 2:
            order.AddToOrder(tier2Items[Random.Range(0, tier2Items.Count)]);
          break;
          // Add Tier 3
          default:
            order.AddToOrder(tier3Items[Random.Range(0, tier3Items.Count)]);
          break;
        }
      }
      order.deadline = Time.time + 90;
    }
    return order;
  }

  /// <summary>
  /// Checks open orders in list order and completes only the first whose every request matches.
  /// Submitted items not asked for by that order don't prevent a match.
  /// </summary>
  public void SubmitOrder(List<Item> items) {
    List<string> itemNames = new List<string>();
    foreach (Item item in items)
    {
      itemNames.Add(item.identifier);
    }
    foreach (Order order in orders)
    {
      bool complete = true;
      foreach (OrderRequest request in order.items)
      {
        if (!OrderContains(itemNames, request.item, request.amount)) {
          complete = false;
        }
      }
      if (complete) {
        uiComponentOrderList.ClearOrder(order.number);
        order.completed = true;
        // Returning here stops the same items from completing a second order.
        return;
      }
    }
  }

  /// <summary>
  /// Stops order generation and deadline checks, hides the order list, locks the player and frees
  /// the cursor for the end screen.
  /// </summary>
  public void EndGame() {
    running = false;
    uiComponentOrderList.gameObject.SetActive(false);
    PlayerController.instance.movementLocked = true;
    PlayerController.instance.cameraLocked = true;
    Cursor.lockState = CursorLockMode.None;
    MenuController.instance.ShowEndScreen();
  }

  public bool IsRunning() {
    return running;
  }

  /// <summary>
  /// The count must match exactly: an order for two of an item fails if three are submitted.
  /// </summary>
  private bool OrderContains(List<string> _items, string _item, int _amount) {
    int num = 0;
    if (_items.Contains(_item))
    {
      foreach (string s in _items)
      {
        if (s == _item)
        {
          num++;
        }
      }
      if (_amount == num)
      {
        return true;
      }
    }
    return false;
  }

}
