/// <summary>
/// Phases of a round; troopers move and spawn only in GamePlay.
/// </summary>
public enum GameState { Start, GamePlay, Continue, GameOver, Shop, Tutorial }
