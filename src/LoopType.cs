/// <summary>
/// Animation loop modes: restart from the beginning, or run back and forth.
/// </summary>
public enum LoopType {
    loop,
    pingPong
}
