/// <summary>
/// Whether the player can erase a piece.
/// </summary>
public enum MaterialType {
    NONE_ERASE,
    ERASABLE
}
