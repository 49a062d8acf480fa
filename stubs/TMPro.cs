// A plain stand-in for TextMeshPro (namespace TMPro), not the package itself: a text that is kept, not drawn.
using UnityEngine;

namespace TMPro
{
  public class TextMeshProUGUI : Component
  {
    public string text;
  }
}
