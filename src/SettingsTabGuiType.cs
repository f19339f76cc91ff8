/// <summary>
/// Tab positions of the settings panel.
/// </summary>
public static class SettingsTabGuiType
{
	public const int SETTINGS_TAB = 0;
}
