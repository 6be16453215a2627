/// <summary>
/// Values are x signs: troopers spawn at side × 10.
/// </summary>
public enum TrooperSide { Left = -1, Right = 1 }
