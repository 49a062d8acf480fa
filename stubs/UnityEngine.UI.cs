// A plain stand-in for Unity's UI (namespaces UnityEngine.UI and UnityEngine.Events), not Unity itself: the members
// that the scripts and the example call. Nothing is drawn; the example's screen command prints what they hold.
using System;

namespace UnityEngine.Events
{
  public class UnityEvent
  {
    Action calls;
    public void AddListener(Action call) => calls += call;
    public void Invoke() => calls?.Invoke();
  }

  public class UnityEvent<T0>
  {
    Action<T0> calls;
    public void AddListener(Action<T0> call) => calls += call;
    public void Invoke(T0 arg0) => calls?.Invoke(arg0);
  }
}

namespace UnityEngine.UI
{
  using UnityEngine.Events;

  public class Image : Component
  {
    public Sprite sprite;
  }

  public class Button : Component
  {
    public UnityEvent onClick = new UnityEvent();
  }

  public class Slider : Component
  {
    float current;
    public UnityEvent<float> onValueChanged = new UnityEvent<float>();

    /// <summary>
    /// A new value calls the slider's listeners, as dragging it does.
    /// </summary>
    public float value
    {
      get => current;
      set
      {
        if (current != value)
        {
          current = value;
          onValueChanged.Invoke(value);
        }
      }
    }
  }
}
