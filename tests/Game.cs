/*
 * Base class for the xUnit test classes. Tests drive the game with text commands passed to
 * Commands.Run, and read the scene back by looking up objects by name. The constructor sends
 * console output into `output`, so tests can search the printed sound lines. It then clears
 * PlayerPrefs and calls Restart. Higher helpers are built on each other: WalkTo walks along x,
 * Fetch walks to an object and presses e, and PourWater, AddIngredients, Bottle and HandIn chain
 * these into the steps of one order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example afresh (no saved settings) and plays it with the example's own commands.
/// </summary>
public abstract class Game
{
  /// <summary>
  /// Holds everything printed during the test; tests search it for lines such as "[sound] desk_bell
  /// 1".
  /// </summary>
  protected readonly StringWriter output = new StringWriter();

  protected Game()
  {
    // Set before Restart so the output of the start-up is captured as well.
    Console.SetOut(output);
    PlayerPrefs.DeleteAll();
    Restart();
  }

  protected static void Restart()
  {
    // The controller survives scene reloads (see the play test), so it is destroyed here to keep
    // its state out of the fresh start.
    if (GameStateController.stateController)
    {
      UnityEngine.Object.Destroy(GameStateController.stateController.gameObject);
    }
    Commands.Start();
    // Sets the movement input to zero so no input is held.
    Run("move 0 0");
  }

  protected static void Run(params string[] lines)
  {
    foreach (string line in lines)
    {
      Commands.Run(line);
    }
  }

  /// <summary>
  /// Searches every root and all its descendants depth first, including inactive ones. First throws
  /// when nothing matches, and a duplicate name yields the first object found.
  /// </summary>
  protected static GameObject Obj(string name) => SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(All).First(g => g.name == name);
  /// <summary>
  /// Yields the object itself, then each child's subtree in turn; a Transform enumerates its
  /// children.
  /// </summary>
  static IEnumerable<GameObject> All(GameObject obj) => new[] { obj }.Concat(obj.transform.Cast<Transform>().SelectMany(t => All(t.gameObject)));
  protected static bool Shown(string name) => Obj(name).activeInHierarchy;
  protected static string Text(string name) => Obj(name).GetComponent<TextMeshProUGUI>().text;
  /// <summary>
  /// Null while the hand is empty.
  /// </summary>
  protected static string Holding => PlayerController.instance.holdingItem ? PlayerController.instance.holdingItem.identifier : null;
  protected static Vector3 Player => PlayerController.instance.transform.position;
  protected static Cauldron Pot => Obj("Cauldron").GetComponent<Cauldron>();
  /// <summary>
  /// The name of the liquid's first material is the brew colour, such as "water" or "sky blue".
  /// </summary>
  protected static string Brew => Obj("Level1").GetComponent<MeshRenderer>().materials[0].name;

  protected static void WalkTo(float x)
  {
    // Player at 0 and x = 4 gives "move 1 0", "wait 2", "move 0 0". This relies on a walking speed
    // of two units a second, which the walking test checks.
    float dx = x - Player.x;
    // Invariant formatting keeps the dot in "0.5" whatever the culture; for dx = 0 it moves
    // nowhere and waits 0.
    Run(FormattableString.Invariant($"move {Math.Sign(dx)} 0"), FormattableString.Invariant($"wait {Math.Abs(dx) / 2}"), "move 0 0");
  }

  protected static void Fetch(string name)
  {
    WalkTo(Obj(name).transform.position.x);
    Run("key e");
  }

  /// <summary>
  /// Steps back from the stations, so that what falls from the hand lands on the floor.
  /// </summary>
  protected static void DropOnFloor() => Run("move 0 -1", "wait 0.5", "move 0 0", "key q", "wait 1", "move 0 1", "wait 0.5", "move 0 0");

  /// <summary>
  /// Fills the bucket at the water, returns to the cauldron at x = 0, and looks down 40 to aim at
  /// it before pressing e, then looks back up. The bucket stays in the hand.
  /// </summary>
  protected static void PourWater()
  {
    Fetch("bucket");
    Fetch("Water");
    WalkTo(0);
    Run("look 0 -40", "key e", "look 0 40");
  }

  /// <summary>
  /// Each ingredient is dropped with q above the cauldron; the half second lets it fall in.
  /// </summary>
  protected static void AddIngredients(params string[] ingredients)
  {
    foreach (string ingredient in ingredients)
    {
      Fetch(ingredient);
      WalkTo(0);
      Run("key q", "wait 0.5");
    }
  }

  protected static void Bottle(string flask)
  {
    Fetch("Shelf_" + flask);
    WalkTo(0);
    Run("look 0 -40", "key e", "look 0 40");
  }

  /// <summary>
  /// Drops the held potion at x = 4, then pulls the lever.
  /// </summary>
  protected static void HandIn()
  {
    WalkTo(4);
    Run("key q", "wait 0.5");
    Fetch("Lever");
  }

  /// <summary>
  /// Three seconds bring the first order. The bucket still held after pouring is dropped before the
  /// ingredients are fetched. Feather and eye of newt in a round flask make the requested
  /// potion_of_flight_round.
  /// </summary>
  protected static void PlayTutorialOrder()
  {
    Run("click PlayTutorial", "wait 3");
    PourWater();
    DropOnFloor();
    AddIngredients("feather", "eye_of_newt");
    Bottle("round");
    HandIn();
  }
}
