/// <summary>
/// The Rapid name of TORVOROButton.
/// </summary>
public class RapidButton : TORVOROButton
{
}
