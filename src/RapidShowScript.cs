/// <summary>
/// The Rapid name of TORVOROShowScript.
/// </summary>
public class RapidShowScript : TORVOROShowScript
{
}
