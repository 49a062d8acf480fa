/// <summary>
/// The mode that GameStateController carries across scene loads; MENU first, so a new controller starts in the main
/// menu.
/// </summary>
public enum GameState
{
  MENU,
  GAME,
  TUTORIAL
}
