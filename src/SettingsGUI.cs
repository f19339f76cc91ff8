/// <summary>
/// Settings panel loaded from Panels/SettingsUI. Each showing makes the city visible, keeps
/// delegates across hides, refreshes counters and rechecks the internet connection.
/// </summary>
public class SettingsGUI : TORVOROGuiPanelInterface
{
	public SettingsGUI()
	{
	}

	public static SettingsGUI create()
	{
		return TORVOROGuiPanelInterface.create<SettingsGUI>("Panels/SettingsUI", "SettingsGUI");
	}

	public override void onShowUpdate()
	{
		CitySC.get().setAsVisible(true);
		this.removeDelegatesOnHide = false;
		this.updateCounters();
		TORVORO.checkInternetConnection();
	}
}
