/// <summary>
/// The Rapid name of the base panel.
/// </summary>
public class RapidPanel : TORVOROGuiPanelInterface
{
}
