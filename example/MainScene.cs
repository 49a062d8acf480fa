// The host's part of the Main scene: builds it in code, as Unity's scene file (not written here) would hold it, with
// every [SerializeField] wired, and registers the prefabs and sprites that the scripts load. Art is left blank: a
// sprite or material is only a name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class MainScene
{
  public const string Name = "Main";
  static readonly string[] tier1 = { "potion_of_flight_round", "potion_of_flight_conical" };
  static readonly string[] tier2 = { "potion_of_strength_round", "potion_of_flight_cuboid" };
  static readonly string[] tier3 = { "potion_of_strength_conical", "potion_of_strength_cuboid" };
  static readonly string[] flaskKinds = { "conical", "cuboid", "round" };
  static GameObject flightPotion, strengthPotion, unknownPotion;
  static readonly Dictionary<string, GameObject> flasks = new Dictionary<string, GameObject>();

  #region Assets
  public static void Register()
  {
    GameObject order = Make("Order");
    Wire(order.AddComponent<UIOrder>(), ("orderNumber", Text("Number", order.transform, "")), ("orderDeadline", Text("Deadline", order.transform, "")),
      ("orderRequests", Make("Requests", order.transform).transform));
    Resources.Add("Prefabs/Interface/Order", order);
    GameObject request = Make("Request");
    Wire(request.AddComponent<UIOrderRequest>(), ("icon", request.AddComponent<Image>()));
    Resources.Add("Prefabs/Interface/Request", request);
    foreach (string identifier in tier1.Concat(tier2).Concat(tier3))
    {
      Resources.Add("Interface/Items/" + identifier, new Sprite { name = identifier });
    }
    flightPotion = Potion("potion_of_flight");
    strengthPotion = Potion("potion_of_strength");
    unknownPotion = Potion("potion_of_unknown");
    foreach (string kind in flaskKinds)
    {
      flasks[kind] = Item<Item>("flask_" + kind, 0, 0, 0).gameObject;
      Resources.Add("Prefabs/Items/flask_" + kind, flasks[kind]);
    }
    SceneManager.Register(Name, Build);
  }

  static GameObject Potion(string identifier)
  {
    Potion potion = Item<Potion>(identifier, 0, 0, 0);
    Wire(potion, ("flasks", flaskKinds.Select(kind => Make(kind, potion.transform)).ToArray()));
    Resources.Add("Prefabs/Items/" + identifier, potion.gameObject);
    return potion.gameObject;
  }
  #endregion Assets

  #region Scene
  static void Build()
  {
    Make("GameStateController").AddComponent<GameStateController>();
    GameObject audio = Make("AudioManager");
    Wire(audio.AddComponent<AudioManager>(), ("music", audio.AddComponent<AudioSource>()));
    Make("StatisticsController").AddComponent<StatisticsController>();
    MenuController menu = Make("MenuController").AddComponent<MenuController>();

    Transform canvas = Make("Canvas").transform;
    GameObject mainMenu = Make("MainMenu", canvas);
    Buttons(menu, mainMenu, "PlayGame", "PlayTutorial", "OpenHowToPlay", "QuitGame");
    GameObject pause = Make("Menu", canvas);
    Transform settings = Make("Settings", pause.transform).transform;
    Slider sound = Slider("Sound", settings, menu.SetVolumeSound), music = Slider("Music", settings, menu.SetVolumeMusic);
    Slider sensitivity = Slider("Sensitivity", settings, menu.SetMouseSensitivity);
    Buttons(menu, pause, "ExitToMenu", "QuitGame");
    GameObject howToPlay = Make("HowToPlay", canvas);
    Text("Text", howToPlay.transform, "Fill the bucket at the water and pour it into the cauldron. Drop the ingredients of a recipe in, " +
      "bottle the brew with a flask from a shelf, put the potion on the hatch and pull the lever before the order runs out.");
    Buttons(menu, howToPlay, "CloseHowToPlay");
    GameObject endScreen = Make("EndScreen", canvas);
    TextMeshProUGUI completed = Text("CompletedOrders", endScreen.transform, "");
    Buttons(menu, endScreen, "RetryGame", "ExitToMenu", "QuitGame");
    GameObject crosshair = Make("Crosshair", canvas);
    crosshair.AddComponent<Image>().sprite = new Sprite { name = "crosshair" };
    GameObject orders = Make("Orders", canvas);
    UIComponentOrderList orderList = orders.AddComponent<UIComponentOrderList>();
    GameObject summoning = Text("SummoningMessage", canvas, "Escape: stop summoning").gameObject;
    GameObject prompt = Text("ItemPrompt", canvas, "Q: drop").gameObject;
    TextMeshProUGUI error = Text("ErrorText", canvas, "");
    error.gameObject.AddComponent<Animator>();
    Wire(menu, ("EndScreen", endScreen), ("endScreenCompletedOrders", completed), ("MainMenu", mainMenu), ("Menu", pause), ("HowToPlay", howToPlay),
      ("crosshair", crosshair), ("ordersList", orders), ("summoningMessage", summoning), ("itemPrompt", prompt),
      ("uiSliderSound", sound), ("uiSliderMusic", music), ("uiSliderMouseSensitivity", sensitivity), ("errorText", error));

    GameObject game = Make("GameController");
    Wire(game.AddComponent<GameController>(), ("tier1Items", tier1.ToList()), ("tier2Items", tier2.ToList()), ("tier3Items", tier3.ToList()),
      ("uiComponentOrderList", orderList), ("audioSourceOrderComplete", game.AddComponent<AudioSource>()),
      ("clipDeskBellRing", Clip("desk_bell")), ("clipOrderComplete", Clip("order_complete")));

    GameObject player = Make("Player");
    Transform camera = Make("Camera", player.transform, 0, 1.6f, 0).transform;
    Wire(player.AddComponent<PlayerController>(), ("playerCamera", camera), ("hand", Make("Hand", camera, 0, -0.35f, 0.7f).transform));

    Room();
  }

  /// <summary>
  /// One room, the player at the origin facing +z; everything stands in a row at z = 1, from the water at x = -6 to
  /// the bin at x = 6.5.
  /// </summary>
  static void Room()
  {
    Make("Floor", null, 0, -0.5f, 0, new Vector3(20, 1, 20), "Floor");
    Make("Water", null, -6, 0.9f, 1, new Vector3(0.8f, 1.8f, 0.8f), "Water");
    Make("Counter", null, -3.5f, 0.75f, 1, new Vector3(3.5f, 1.5f, 0.8f));
    Bucket bucket = Item<Bucket>("bucket", -5, 1.65f, 1);
    Wire(bucket, ("water", Make("Water", bucket.transform)), ("audioSource", bucket.gameObject.AddComponent<AudioSource>()), ("clipCollision", Clip("bucket_thud")));
    string[] ingredients = { "feather", "feather", "eye_of_newt", "eye_of_newt", "mandrake_root", "mandrake_root" };
    for (int i = 0; i < ingredients.Length; i++)
    {
      Item<Item>(ingredients[i], -4.5f + 0.5f * i, 1.65f, 1).isIngredient = true;
    }

    GameObject pot = Make("Cauldron", null, 0, 0.45f, 1, new Vector3(1, 0.9f, 1));
    Material water = Material("water");
    GameObject[] levels = new GameObject[3];
    for (int i = 0; i < levels.Length; i++)
    {
      levels[i] = Make("Level" + i, pot.transform, 0, 0.1f + 0.15f * i, 0);
      levels[i].AddComponent<MeshRenderer>().materials = new[] { water };
    }
    Cauldron cauldron = Wire(pot.AddComponent<Cauldron>(), ("levels", levels), ("potionSpawn", Make("PotionSpawn", pot.transform, 0, 0.6f, 0).transform),
      ("recipes", new List<Recipe> { Recipe("Potion of Strength", "red", strengthPotion, ("mandrake_root", 2)), Recipe("Potion of Flight", "sky blue", flightPotion, ("feather", 1), ("eye_of_newt", 1)) }),
      ("unknownPotionMaterial", Material("murky brown")), ("waterMaterial", water), ("unknownPotionItem", unknownPotion),
      ("audioSource", pot.AddComponent<AudioSource>()), ("boilingSource", Make("Boiling", pot.transform).AddComponent<AudioSource>()),
      ("clipAddWater", Clip("pour_water")), ("clipRemovePotion", Clip("fill_flask")),
      ("particleSystemBubbles", Make("Bubbles", pot.transform).AddComponent<ParticleSystem>()), ("particleSystemReady", Make("Ready", pot.transform).AddComponent<ParticleSystem>()));
    GameObject spawn = Make("MissingItemSpawn", null, -1, 1.5f, 0.5f);
    MissingItemSpawn missing = Wire(spawn.AddComponent<MissingItemSpawn>(), ("particleSystem", spawn.AddComponent<ParticleSystem>()),
      ("audioSource", spawn.AddComponent<AudioSource>()), ("clipSpawn", Clip("poof")));
    GameObject intake = Make("Intake", null, 0, 1.05f, 1, new Vector3(1, 0.3f, 1));
    intake.GetComponent<Collider>().isTrigger = true;
    Wire(intake.AddComponent<CauldronIntake>(), ("cauldron", cauldron), ("audioSource", intake.AddComponent<AudioSource>()), ("clipSplash", Clip("splash")),
      ("missingItemSpawn", missing));

    for (int i = 0; i < flaskKinds.Length; i++)
    {
      Wire(Make("Shelf_" + flaskKinds[i], null, 1.5f + 0.5f * i, 0.9f, 1, new Vector3(0.4f, 1.8f, 0.4f)).AddComponent<FlaskShelf>(), ("flask", flasks[flaskKinds[i]]));
    }

    GameObject hatch = Make("Hatch", null, 4, 0.9f, 1, new Vector3(1, 0.2f, 0.8f));
    HatchSubmit submit = Wire(hatch.AddComponent<HatchSubmit>(), ("hatchCheckPosition", Make("CheckPoint", hatch.transform, 0, 0.25f, 0).transform),
      ("animator", hatch.AddComponent<Animator>()), ("audioSource", hatch.AddComponent<AudioSource>()), ("clipClose", Clip("hatch_close")));
    Wire(Make("Lever", null, 5, 1.6f, 1, new Vector3(0.2f, 0.4f, 0.2f)).AddComponent<HatchLever>(), ("hatch", submit));

    GameObject bin = Make("ItemBin", null, 6.5f, 0.3f, 1, new Vector3(1, 0.6f, 0.8f));
    Wire(bin.AddComponent<ItemBin>(), ("binCollider", bin.GetComponent<Collider>()), ("audioSource", bin.AddComponent<AudioSource>()), ("clipEvaportate", Clip("evaporate")));
  }
  #endregion Scene

  #region Helpers
  static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, Vector3? box = null, string tag = "Untagged")
  {
    GameObject obj = new GameObject(name) { tag = tag };
    obj.transform.SetParent(parent, false);
    obj.transform.localPosition = new Vector3(x, y, z);
    if (box != null)
    {
      obj.AddComponent<Collider>().size = box.Value;
    }
    return obj;
  }

  /// <summary>
  /// Sets the fields that the scene wires, private ones included, as Unity's serializer does.
  /// </summary>
  static T Wire<T>(T component, params (string field, object value)[] wiring) where T : Component
  {
    foreach ((string field, object value) in wiring)
    {
      FieldInfo info = null;
      for (Type type = component.GetType(); info == null; type = type.BaseType)
      {
        info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      }
      info.SetValue(component, value);
    }
    return component;
  }

  /// <summary>
  /// An item as it lies in the room: a small box with a Rigidbody, tagged Item.
  /// </summary>
  static T Item<T>(string identifier, float x, float y, float z) where T : Item
  {
    GameObject obj = Make(identifier, null, x, y, z, new Vector3(0.3f, 0.3f, 0.3f), "Item");
    obj.AddComponent<Rigidbody>();
    T item = obj.AddComponent<T>();
    item.identifier = identifier;
    return item;
  }

  static Recipe Recipe(string name, string colour, GameObject potion, params (string item, int amount)[] reagents) => new Recipe
  {
    recipeName = name,
    material = Material(colour),
    item = potion,
    reagents = reagents.Select(r => new RecipeReagent { item = r.item, amount = r.amount }).ToList()
  };

  static void Buttons(MenuController menu, GameObject panel, params string[] methods)
  {
    foreach (string method in methods)
    {
      Make(method, panel.transform).AddComponent<Button>().onClick.AddListener(() => typeof(MenuController).GetMethod(method).Invoke(menu, null));
    }
  }

  static Slider Slider(string name, Transform parent, Action changed)
  {
    Slider slider = Make(name, parent).AddComponent<Slider>();
    slider.onValueChanged.AddListener(_ => changed());
    return slider;
  }

  static TextMeshProUGUI Text(string name, Transform parent, string text)
  {
    TextMeshProUGUI component = Make(name, parent).AddComponent<TextMeshProUGUI>();
    component.text = text;
    return component;
  }

  static AudioClip Clip(string name) => new AudioClip { name = name };
  static Material Material(string name) => new Material { name = name };
  #endregion Helpers
}
