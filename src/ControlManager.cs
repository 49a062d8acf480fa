using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, in the shape of the class that the Input System generates from them: map System with
/// Escape, map Player with Move, Look, Interact and Drop.
/// </summary>
public class ControlManager
{
  #region Variables
  private readonly InputAction m_System_Escape = new InputAction("Escape", binding: "<Keyboard>/escape");
  private readonly InputAction m_Player_Move = new InputAction("Move");
  private readonly InputAction m_Player_Look = new InputAction("Look", binding: "<Mouse>/delta");
  private readonly InputAction m_Player_Interact = new InputAction("Interact", binding: "<Keyboard>/e");
  private readonly InputAction m_Player_Drop = new InputAction("Drop", binding: "<Keyboard>/q");
  #endregion Variables

  public ControlManager()
  {
    m_Player_Move.AddCompositeBinding("2DVector")
      .With("up", "<Keyboard>/w")
      .With("down", "<Keyboard>/s")
      .With("left", "<Keyboard>/a")
      .With("right", "<Keyboard>/d");
  }

  #region Functions
  public void Enable()
  {
    foreach (InputAction action in Actions())
    {
      action.Enable();
    }
  }

  public void Disable()
  {
    foreach (InputAction action in Actions())
    {
      action.Disable();
    }
  }

  private InputAction[] Actions()
  {
    return new[] { m_System_Escape, m_Player_Move, m_Player_Look, m_Player_Interact, m_Player_Drop };
  }
  #endregion Functions

  #region Maps
  public SystemActions System => new SystemActions(this);
  public PlayerActions Player => new PlayerActions(this);

  public struct SystemActions
  {
    private ControlManager m_Wrapper;
    public SystemActions(ControlManager wrapper) { m_Wrapper = wrapper; }
    public InputAction Escape => m_Wrapper.m_System_Escape;
  }

  public struct PlayerActions
  {
    private ControlManager m_Wrapper;
    public PlayerActions(ControlManager wrapper) { m_Wrapper = wrapper; }
    public InputAction Move => m_Wrapper.m_Player_Move;
    public InputAction Look => m_Wrapper.m_Player_Look;
    public InputAction Interact => m_Wrapper.m_Player_Interact;
    public InputAction Drop => m_Wrapper.m_Player_Drop;
  }
  #endregion Maps
}
