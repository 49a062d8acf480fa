/*
 * Plays each feature from the main menu onward with Game's helpers, then checks the scene by
 * object name, the game's singletons and the captured sound lines. Time passes only through "wait"
 * commands. Many tests therefore wait just short of an event and then just past it, to pin down
 * when it happens. Each test begins from the constructor's fresh start, with no saved settings.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing the game does, from the main menu to the end screen and the bin.
/// </summary>
public class JobTests : Game
{
  [Fact]
  public void StartsInTheMainMenuWithSavedSettingsAndNoOrders()
  {
    // Five idle seconds show that the menu alone generates no order.
    Run("wait 5");
    Assert.Equal(GameState.MENU, GameStateController.stateController.state);
    Assert.True(Shown("MainMenu"));
    Assert.All(new[] { "Menu", "HowToPlay", "EndScreen", "Crosshair", "Orders" }, panel => Assert.False(Shown(panel)));
    // PlayerPrefs were cleared, so each slider holds its default of 1.
    Assert.All(new[] { "Sound", "Music", "Sensitivity" }, slider => Assert.Equal(1f, Obj(slider).GetComponent<Slider>().value));
    Assert.Equal(0, GameController.instance.ordersGenerated);
  }

  [Theory]
  [InlineData("PlayGame", GameState.GAME)]
  [InlineData("PlayTutorial", GameState.TUTORIAL)]
  public void PlayReloadsInThatModeAndTheFirstOrderComesAfterThreeSeconds(string button, GameState mode)
  {
    // Kept to show that the play button reloads the scene but keeps this same controller, with no
    // second root of that name.
    GameStateController kept = GameStateController.stateController;
    Run("click " + button, "wait 2.8");
    Assert.Same(kept, GameStateController.stateController);
    Assert.Single(SceneManagerRoots("GameStateController"));
    Assert.Equal(mode, kept.state);
    Assert.True(Shown("Orders") && Shown("Crosshair"));
    // At 2.8 s no order has come yet; the bell rings with the first order just after 3 s.
    Assert.DoesNotContain("desk_bell", output.ToString());
    Run("wait 0.3");
    Assert.Equal("Order #001", Text("Number"));
    // About 0.1 s after the order arrives, a 300-second deadline reads 4:59.
    Assert.Equal("4:59", Text("Deadline"));
    Assert.Equal("potion_of_flight_round(Clone)", Obj("Request(Clone)").GetComponent<Image>().sprite.name);
    Assert.Contains("[sound] desk_bell 1", output.ToString());
  }

  /// <summary>
  /// Looks only at roots of the active scene, and returns every match, unlike Obj.
  /// </summary>
  static GameObject[] SceneManagerRoots(string name) =>
    UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects().Where(g => g.name == name).ToArray();

  [Fact]
  public void HowToPlayOpensAndCloses()
  {
    Run("click OpenHowToPlay");
    Assert.True(Shown("HowToPlay"));
    Run("click CloseHowToPlay");
    Assert.False(Shown("HowToPlay"));
  }

  [Fact]
  public void SettingsApplyAtOnceAndTheNextStartLoadsThem()
  {
    // Pauses, sets the three sliders, unpauses, then turns 45 at sensitivity 2.
    Run("click PlayGame", "key escape", "slider sound 0.5", "slider music 0.25", "slider sensitivity 2", "key escape", "look 45 0");
    // Sound 0.5 gives the boiling source 0.1725, while the music source takes the music value 0.25
    // as it is.
    Assert.Equal(0.1725f, Obj("Boiling").GetComponent<AudioSource>().volume, 4);
    Assert.Equal(0.25f, Obj("AudioManager").GetComponent<AudioSource>().volume);
    // At sensitivity 2, "look 45 0" turns 90 degrees, so forward points along +x.
    Assert.Equal(1f, PlayerController.instance.transform.forward.x, 4);
    // Turns back so Fetch faces the stations again.
    Run("look -45 0");
    Fetch("bucket");
    DropOnFloor();
    // The thud is printed with the sound setting as its volume.
    Assert.Contains("[sound] bucket_thud 0.5", output.ToString());
    // Restart does not clear PlayerPrefs, unlike the constructor, so the saved values load.
    Restart();
    Assert.Equal(new[] { 0.5f, 0.25f, 2f }, new[] { "Sound", "Music", "Sensitivity" }.Select(s => Obj(s).GetComponent<Slider>().value));
    Assert.Equal(0.5f, AudioManager.instance.volumeSound);
    Assert.Equal(2f, PlayerController.instance.sensitivityOption);
  }

  [Fact]
  public void EscapeOpensAndClosesThePauseMenu()
  {
    Run("key escape");
    Assert.False(Shown("Menu"));
    Run("click PlayGame", "key escape");
    Assert.True(Shown("Menu"));
    Assert.Equal(CursorLockMode.None, Cursor.lockState);
    Run("key escape");
    Assert.False(Shown("Menu"));
    Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
  }

  [Fact]
  public void ThePlayerWalksLooksPicksUpAndDrops()
  {
    Run("click PlayGame", "move 1 0", "wait 1", "move 0 0", "look -90 0");
    // One second of unit input moves two units, the speed WalkTo relies on.
    Assert.Equal(2f, Player.x, 3);
    Assert.Equal(-1f, PlayerController.instance.transform.forward.x, 3);
    Run("look 90 0");
    Fetch("feather");
    Assert.Equal("feather", Holding);
    Assert.True(Shown("ItemPrompt"));
    WalkTo(-3.5f);
    // A held item travels with the player.
    Assert.Equal(-3.5f, Obj("feather").transform.position.x, 3);
    DropOnFloor();
    Assert.Null(Holding);
    // On the floor the item comes to rest at height 0.15.
    Assert.Equal(0.15f, Obj("feather").transform.position.y, 3);
  }

  [Fact]
  public void AFlaskShelfGivesANewFlaskEveryTime()
  {
    Run("click PlayGame");
    Fetch("Shelf_round");
    Item first = PlayerController.instance.holdingItem;
    // Drops the flask and uses the shelf again; the new flask is a different object.
    Run("key q", "key e");
    Assert.Equal("flask_round", Holding);
    Assert.NotSame(first, PlayerController.instance.holdingItem);
  }

  [Fact]
  public void TheBucketFillsAtTheWaterAndSoundsOnTheFloor()
  {
    Run("click PlayGame");
    Fetch("bucket");
    Fetch("Water");
    Bucket bucket = (Bucket)PlayerController.instance.holdingItem;
    // A filled bucket shows its single child.
    Assert.True(bucket.filled && bucket.transform.Cast<Transform>().Single().gameObject.activeSelf);
    DropOnFloor();
    Assert.Contains("[sound] bucket_thud 1", output.ToString());
  }

  [Fact]
  public void AFilledBucketPoursWaterIntoTheCauldron()
  {
    Run("click PlayGame");
    PourWater();
    Assert.False(((Bucket)PlayerController.instance.holdingItem).filled);
    Assert.True(Shown("Level1"));
    Assert.Equal("water", Brew);
    Assert.True(Obj("Bubbles").GetComponent<ParticleSystem>().isPlaying);
    Assert.Contains("[sound] pour_water 1", output.ToString());
  }

  [Fact]
  public void TheCauldronTakesAnIngredientIntoWater()
  {
    Run("click PlayGame");
    PourWater();
    DropOnFloor();
    GameObject feather = Obj("feather");
    AddIngredients("feather");
    // Unity's bool conversion is false for a destroyed object, so the feather was consumed.
    Assert.False(feather);
    Assert.Contains("[sound] splash 1", output.ToString());
  }

  [Theory]
  [InlineData("feather eye_of_newt", "sky blue", "potion_of_flight_round")]
  [InlineData("feather feather", "murky brown", "potion_of_unknown_round")]
  public void IngredientsBrewARecipeOrTheUnknownPotion(string ingredients, string colour, string potion)
  {
    Run("click PlayGame");
    PourWater();
    DropOnFloor();
    AddIngredients(ingredients.Split(' '));
    Assert.Equal(colour, Brew);
    Bottle("round");
    Assert.Equal(potion, Holding);
  }

  [Fact]
  public void BottlingFillsTheFlaskAndEmptiesTheCauldron()
  {
    Run("click PlayGame");
    Bottle("conical");
    Assert.Equal("flask_conical", Holding);
    // Bottling with no brew hands back the plain flask, which is dropped before brewing.
    Run("key q", "wait 1");
    PourWater();
    DropOnFloor();
    AddIngredients("mandrake_root", "mandrake_root");
    // Two mandrake roots complete a recipe and start the Ready particles.
    Assert.True(Obj("Ready").GetComponent<ParticleSystem>().isPlaying);
    Bottle("cuboid");
    Assert.Equal("potion_of_strength_cuboid", Holding);
    Assert.Contains("[sound] fill_flask 1", output.ToString());
    // Bottling empties the cauldron and hides the liquid.
    Assert.False(Shown("Level1"));
  }

  [Fact]
  public void HandingInCompletesTheOrderAndClearsTheHatch()
  {
    PlayTutorialOrder();
    // Using the lever again after submitting only shows an error.
    Run("key e");
    Assert.Equal("Your order has already been submitted", Text("ErrorText"));
    Assert.True(Obj("Hatch").GetComponent<Animator>().GetBool("Closed"));
    Assert.Contains("[sound] hatch_close 1", output.ToString());
    Assert.Contains("[sound] order_complete 1", output.ToString());
    Assert.Equal(1, GameController.instance.ordersCompleted);
    // The completed order's card is removed.
    Assert.Empty(Obj("Orders").transform.Cast<Transform>());
    Run("wait 1");
    // `g => g` uses Unity's bool conversion, so no live handed-in potion remains among the roots.
    Assert.DoesNotContain(SceneManagerRoots("potion_of_flight(Clone)"), g => g);
    Run("wait 1");
    // The hatch reopens about two seconds after it closed.
    Assert.False(Obj("Hatch").GetComponent<Animator>().GetBool("Closed"));
  }

  [Fact]
  public void AfterTheFirstCompletionTheNextOrderComesInThreeSeconds()
  {
    PlayTutorialOrder();
    // After a completion the next order follows in three seconds: none at 2.9 s, #002 at 3.1 s.
    Run("wait 2.9");
    Assert.Equal(1, GameController.instance.ordersGenerated);
    Run("wait 0.2");
    Assert.Equal("Order #002", Text("Number"));
    // No further order comes in the next 44.8 s, but a third comes within 25 s after that.
    Run("wait 44.8");
    Assert.Equal(2, GameController.instance.ordersGenerated);
    Run("wait 25");
    Assert.Equal(3, GameController.instance.ordersGenerated);
  }

  [Fact]
  public void AnOrderCardCountsDown()
  {
    // Three seconds bring the order, and ten more take its card from 5:00 to 4:50.
    Run("click PlayGame", "wait 3", "wait 10");
    Assert.Equal("4:50", Text("Deadline"));
  }

  [Fact]
  public void ALateOrderEndsTheGameAndTheEndScreenReplaysExitsOrQuits()
  {
    // The first order arrives at 3 s with 300 s to go, so 303.1 s passes its deadline.
    Run("click PlayTutorial", "wait 303.1");
    Assert.True(Shown("EndScreen"));
    Assert.Equal("You Successfully completed 0 Orders", Text("CompletedOrders"));
    Assert.False(Shown("Orders"));
    Assert.Equal(CursorLockMode.None, Cursor.lockState);
    // Movement stays locked on the end screen.
    Run("move 1 0", "wait 1", "move 0 0");
    Assert.Equal(0f, Player.x);
    // Retry replays the same mode, and order numbers start again at #001.
    Run("click RetryGame", "wait 3.1");
    Assert.Equal(GameState.TUTORIAL, GameStateController.stateController.state);
    Assert.Equal("Order #001", Text("Number"));
    // Lets the replay run out too, then leaves from the end screen.
    Run("wait 301", "click ExitToMenu");
    Assert.True(Shown("MainMenu"));
    Run("click QuitGame");
    Assert.True(Application.hasQuit);
  }

  [Fact]
  public void TheBinDestroysAnItemAndCountsIt()
  {
    Run("click PlayGame");
    Fetch("feather");
    // At x = 6.5 the dropped feather falls into the bin.
    WalkTo(6.5f);
    Run("key q", "wait 1");
    Assert.Equal(1, StatisticsController.instance.itemsDestroyed);
    Assert.Contains("[sound] evaporate 1", output.ToString());
  }
}
