/// <summary>
/// One mission: what it needs (a MissionType id, from 1) and how much of it.
/// </summary>
public class TORVOROTask
{
	public byte taskWhatNeed;
	public short taskHowMuch;

	public bool isAvailable()
	{
		return taskWhatNeed > 0 && taskHowMuch > 0;
	}
}
