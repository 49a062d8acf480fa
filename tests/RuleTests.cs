/*
 * Checks single rules by calling the game's classes directly instead of playing the steps out: the
 * cauldron, the order controller, Order, the card list and Potion. Theory data gives each branch
 * its own case. Tests that need a scene first click a play button on the fresh start from Game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : Game
{
  /// <summary>
  /// One or three mandrake roots miss the exact count and give murky brown. Four ingredients hold
  /// both the flight and the strength sets, yet brew red, the recipe found first.
  /// </summary>
  [Theory]
  [InlineData("mandrake_root", "murky brown")]
  [InlineData("mandrake_root mandrake_root mandrake_root", "murky brown")]
  [InlineData("feather eye_of_newt mandrake_root mandrake_root", "red")]
  public void ARecipeNeedsExactCountsAndTheFirstFullMatchWins(string ingredients, string colour)
  {
    Run("click PlayGame");
    Bucket bucket = Obj("bucket").GetComponent<Bucket>();
    // Fills and pours directly, skipping the walk.
    bucket.Fill();
    Pot.AddWater(bucket);
    foreach (string ingredient in ingredients.Split(' '))
    {
      Pot.AddIngredient(Obj(ingredient).GetComponent<Item>());
    }
    Assert.Equal(colour, Brew);
  }

  [Theory]
  [InlineData("", 0)]
  [InlineData("potion_of_flight_round potion_of_flight_round", 0)]
  [InlineData("potion_of_flight_round feather", 1)]
  public void AnOrderNeedsTheExactCountOfEachRequest(string submitted, int completed)
  {
    Run("click PlayTutorial", "wait 3.1");
    // Builds bare items that carry only an identifier; RemoveEmptyEntries turns "" into an empty
    // submission. Two flight potions fail the tutorial's count of one, while an extra feather
    // still completes it.
    GameController.instance.SubmitOrder(submitted.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(identifier =>
    {
      Item item = new GameObject(identifier).AddComponent<Item>();
      item.identifier = identifier;
      return item;
    }).ToList());
    // A short wait lets the submission take effect before the count is read.
    Run("wait 0.05");
    Assert.Equal(completed, GameController.instance.ordersCompleted);
  }

  [Theory]
  [InlineData(1, 300, 1, 1, "1")]
  [InlineData(3, 120, 1, 1, "1")]
  [InlineData(4, 90, 2, 2, "1")]
  [InlineData(5, 120, 1, 1, "2")]
  [InlineData(9, 90, 2, 3, "123")]
  [InlineData(10, 90, 1, 3, "123")]
  public void WhatAnOrderAsksForFollowsItsNumber(int number, float deadline, int least, int most, string tiers)
  {
    // Index 0 is left empty so that a tier digit indexes directly; '2' - '0' is 2.
    string[][] tierItems = { null, new[] { "potion_of_flight_round", "potion_of_flight_conical" },
      new[] { "potion_of_strength_round", "potion_of_flight_cuboid" }, new[] { "potion_of_strength_conical", "potion_of_strength_cuboid" } };
    Run("click PlayGame");
    // Sets the counter so GenerateOrder builds the order with that number.
    GameController.instance.ordersGenerated = number;
    Order order = GameController.instance.GenerateOrder();
    // The deadline is an absolute game time, so Time.time is subtracted.
    Assert.Equal(deadline, order.deadline - Time.time, 2);
    Assert.InRange(order.items.Sum(request => request.amount), least, most);
    Assert.All(order.items, request => Assert.Contains(tiers, tier => tierItems[tier - '0'].Contains(request.item)));
  }

  [Fact]
  public void ARepeatedItemRaisesItsAmount()
  {
    // Repeats are merged into one request with a higher amount, kept in first-seen order.
    Order order = new Order(1);
    order.AddToOrder("a");
    order.AddToOrder("b");
    order.AddToOrder("a");
    Assert.Equal(new[] { "a 2", "b 1" }, order.items.Select(request => request.item + " " + request.amount));
  }

  [Fact]
  public void ACardPadsItsNumberAndShowsMinutesAndSeconds()
  {
    Run("click PlayGame");
    // Number 7 is padded to 007; 125.7 s shows as 2:05, with seconds padded and the fraction
    // dropped.
    Obj("Orders").GetComponent<UIComponentOrderList>().AddOrder(7, Time.time + 125.7f, new List<OrderRequest>());
    Assert.Equal("Order #007", Text("Number"));
    Assert.Equal("2:05", Text("Deadline"));
    // Past the deadline the seconds go negative: five seconds late reads "0:-05".
    Assert.Equal("0:-05", Obj("Order(Clone)").GetComponent<UIOrder>().CalculateDeadline(Time.time - 5));
    // Clearing an unknown number leaves the existing card in place.
    Obj("Orders").GetComponent<UIComponentOrderList>().ClearOrder(99);
    Assert.Single(Obj("Orders").transform.Cast<Transform>());
  }

  [Theory]
  [InlineData("flask_conical", "potion_of_flight_conical", 0)]
  [InlineData("flask_cuboid", "potion_of_flight_cuboid", 1)]
  [InlineData("flask_round", "potion_of_flight_round", 2)]
  [InlineData("bucket", "potion_of_flight", -1)]
  public void TheFlaskGivesThePotionItsSuffixAndModel(string flask, string identifier, int model)
  {
    GameObject prefab = (GameObject)Resources.Load("Prefabs/Items/potion_of_flight", typeof(GameObject));
    Potion potion = UnityEngine.Object.Instantiate(prefab).GetComponent<Potion>();
    potion.SetFlaskType(flask);
    Assert.Equal(identifier, potion.identifier);
    Assert.Equal(model, Array.FindIndex(potion.transform.Cast<Transform>().ToArray(), flaskModel => flaskModel.gameObject.activeSelf));
  }

  [Fact]
  public void WithoutWaterTheCauldronRejectsTheOffering()
  {
    Run("click PlayGame");
    AddIngredients("feather");
    // Comparing the printed forms rounds away small float differences in where the rejected
    // feather lies.
    Assert.Equal(new Vector3(-1, 0.15f, 0.5f).ToString(), Obj("feather").transform.position.ToString());
    Assert.True(Obj("MissingItemSpawn").GetComponent<ParticleSystem>().isPlaying);
    Assert.Contains("[sound] poof 1", output.ToString());
    Assert.Equal("The Cauldron rejected your offering!", Text("ErrorText"));
    Assert.True(Obj("ErrorText").GetComponent<Animator>().GetBool("Show"));
  }

  [Fact]
  public void EscapeFirstLeavesAnInteraction()
  {
    Run("click PlayGame");
    PlayerController player = PlayerController.instance;
    // Sets all three interaction locks, as an interaction would.
    player.inInteraction = player.cameraLocked = player.movementLocked = true;
    Run("wait 0.05");
    Assert.True(Shown("SummoningMessage") && !Shown("Crosshair"));
    // Escape clears the interaction without opening the menu.
    Run("key escape");
    Assert.False(player.inInteraction || player.cameraLocked || player.movementLocked || Shown("Menu"));
  }

  [Fact]
  public void EscapeDoesNothingOnceTheGameHasEnded()
  {
    Run("click PlayGame");
    // Once the game has ended, escape opens no menu.
    GameController.instance.EndGame();
    Run("key escape");
    Assert.False(Shown("Menu"));
  }

  [Fact]
  public void APausedPlayerDoesNotWalk()
  {
    // Input given while paused moves nothing.
    Run("click PlayGame", "key escape", "move 1 0", "wait 1", "move 0 0");
    Assert.Equal(0f, Player.x);
  }

  [Fact]
  public void AddWaterAnswersWhetherItTookTheWater()
  {
    Run("click PlayGame");
    Bucket bucket = Obj("bucket").GetComponent<Bucket>();
    // An unfilled bucket is refused; after one success, a refilled bucket is refused by the
    // watered cauldron.
    Assert.False(Pot.AddWater(bucket));
    bucket.Fill();
    Assert.True(Pot.AddWater(bucket));
    bucket.Fill();
    Assert.False(Pot.AddWater(bucket));
  }

  [Fact]
  public void AnItemFarInFrontOfTheHandMovesTowardItAtTenUnitsASecond()
  {
    // Steps back first so the feather starts far from the hand.
    Run("click PlayGame", "move 0 -1", "wait 0.5", "move 0 0");
    Fetch("feather");
    Assert.Equal(0.5f, Vector3.Distance(new Vector3(-4.5f, 1.65f, 1), Obj("feather").transform.position), 3);
  }
}
