// A plain stand-in for Unity's Input System (namespace UnityEngine.InputSystem), not the package itself: actions bound
// to control paths; the host presses a control or sets its value by path (InputSystem.Press and InputSystem.Set).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
  public static class InputSystem
  {
    internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
    internal static readonly List<InputAction> enabled = new List<InputAction>();

    public static void Set(string path, object value) => values[path] = value;

    public static void Press(string path)
    {
      foreach (InputAction action in enabled.ToArray().Where(a => a.BoundTo(path)))
      {
        action.Perform();
      }
    }

    internal static T Read<T>(string path) => values.TryGetValue(path, out object value) ? (T)value : default;
  }

  public class InputAction
  {
    /// <summary>
    /// The callback context here is empty, unlike the Input System's, which carries the action, the
    /// control and the value behind the callback.
    /// </summary>
    public struct CallbackContext { }

    public struct CompositeSyntax
    {
      readonly InputAction action;
      internal CompositeSyntax(InputAction action) => this.action = action;

      public CompositeSyntax With(string name, string binding)
      {
        action.bindings.Add((name, binding));
        return this;
      }
    }

    readonly List<(string part, string path)> bindings = new List<(string, string)>();
    public string name { get; }
    public event Action<CallbackContext> performed;

    public InputAction(string name = null, string binding = null)
    {
      this.name = name;
      if (binding != null)
      {
        bindings.Add((null, binding));
      }
    }

    /// <summary>
    /// Only the 2DVector composite: its parts up, down, left and right read as one vector.
    /// </summary>
    public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

    public void Enable()
    {
      if (!InputSystem.enabled.Contains(this))
      {
        InputSystem.enabled.Add(this);
      }
    }

    public void Disable() => InputSystem.enabled.Remove(this);

    public TValue ReadValue<TValue>() where TValue : struct
    {
      if (!InputSystem.enabled.Contains(this))
      {
        return default;
      }
      if (bindings[0].part == null)
      {
        return InputSystem.Read<TValue>(bindings[0].path);
      }
      return (TValue)(object)new Vector2(Part("right") - Part("left"), Part("up") - Part("down"));
    }

    float Part(string part) => bindings.Where(b => b.part == part).Sum(b => InputSystem.Read<float>(b.path));
    internal bool BoundTo(string path) => bindings.Any(b => b.path == path);
    internal void Perform() => performed?.Invoke(new CallbackContext());
  }
}
