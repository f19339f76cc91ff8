/// <summary>
/// Puzzle animal kinds; only PuzzleMamut, with value 0, exists.
/// </summary>
public enum PuzzleAnimalType : byte
{
  PuzzleMamut = 0,
}
