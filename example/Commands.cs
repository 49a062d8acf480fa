// The host's input and screen: turns typed commands into frames, key presses, mouse moves, clicks and slider drags,
// and prints what the player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
  public const float Step = 0.05f;
  const string Usage = "wait S | key escape|e|q | move X Y | look DX DY | click NAME | slider sound|music|sensitivity V | screen";
  static readonly string[] keys = { "escape", "e", "q" };
  static readonly Dictionary<string, string> sliders = new Dictionary<string, string> { ["sound"] = "Sound", ["music"] = "Music", ["sensitivity"] = "Sensitivity" };

  public static void Start()
  {
    MainScene.Register();
    SceneManager.LoadScene(MainScene.Name);
    Engine.Frame(Step);
  }

  /// <summary>
  /// Runs one command: key, click and slider act in one frame, wait and look let frames run, move holds the keys for
  /// the frames that follow.
  /// </summary>
  public static void Run(string line)
  {
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (words.FirstOrDefault(), words.Length)
    {
      case ("wait", 2) when Number(words[1], out float seconds):
        for (int frames = (int)Math.Round(seconds / Step); frames > 0; frames--)
        {
          Engine.Frame(Step);
        }
        return;
      case ("key", 2) when keys.Contains(words[1]):
        InputSystem.Press("<Keyboard>/" + words[1]);
        break;
      case ("move", 3) when Number(words[1], out float x) && Number(words[2], out float y):
        InputSystem.Set("<Keyboard>/d", Math.Max(x, 0f));
        InputSystem.Set("<Keyboard>/a", Math.Max(-x, 0f));
        InputSystem.Set("<Keyboard>/w", Math.Max(y, 0f));
        InputSystem.Set("<Keyboard>/s", Math.Max(-y, 0f));
        return;
      case ("look", 3) when Number(words[1], out float x) && Number(words[2], out float y):
        InputSystem.Set("<Mouse>/delta", new Vector2(x, y));
        Engine.Frame(Step);
        InputSystem.Set("<Mouse>/delta", Vector2.zero);
        return;
      case ("click", 2) when Shown<Button>(words[1]) is Button button:
        button.onClick.Invoke();
        break;
      case ("slider", 3) when sliders.ContainsKey(words[1]) && Shown<Slider>(sliders[words[1]]) is Slider slider && Number(words[2], out float value):
        slider.value = value;
        break;
      case ("screen", 1):
        Screen();
        return;
      default:
        Console.WriteLine("not a command, or not on screen: " + line + " (commands: " + Usage + ")");
        return;
    }
    Engine.Frame(Step);
  }

  static bool Number(string word, out float number) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number);

  static IEnumerable<(GameObject obj, int depth)> Visible() => SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(g => Visible(g, 0));

  static IEnumerable<(GameObject obj, int depth)> Visible(GameObject obj, int depth) => !obj.activeSelf
    ? Enumerable.Empty<(GameObject, int)>()
    : new[] { (obj, depth) }.Concat(obj.transform.Cast<Transform>().SelectMany(child => Visible(child.gameObject, depth + 1)));

  static T Shown<T>(string name) => Visible().Where(v => v.obj.name == name).Select(v => v.obj.GetComponent<T>()).FirstOrDefault(c => c != null);

  static void Screen()
  {
    foreach ((GameObject obj, int depth) in Visible())
    {
      bool placed = depth == 0 && (obj.GetComponent<Collider>() || obj.GetComponent<PlayerController>());
      Console.WriteLine(new string(' ', 2 * depth) + obj.name + (placed ? " at " + obj.transform.position : "") + string.Concat(obj.GetComponents<Component>().Select(Shows)));
    }
    Item held = PlayerController.instance.holdingItem;
    Console.WriteLine("holding: " + (held ? held.identifier : "nothing"));
  }

  static string Shows(Component component) => component switch
  {
    TextMeshProUGUI text => " \"" + text.text + "\"",
    Slider slider => " slider " + slider.value.ToString(CultureInfo.InvariantCulture),
    Image image => " icon " + image.sprite?.name,
    MeshRenderer renderer => " material " + renderer.materials[0].name,
    ParticleSystem effect when effect.isPlaying => " effect playing",
    Animator animator => string.Concat(animator.parameters.Select(p => " " + p.Key + "=" + p.Value)),
    AudioSource source when source.volume != 1 => " volume " + source.volume.ToString("0.###", CultureInfo.InvariantCulture),
    Item item => " item " + item.identifier,
    Button => " [button]",
    _ => ""
  };
}
