/// <summary>
/// Initialization order used by StartupManager, first to last.
/// </summary>
public enum StartupPriorities
{
	StartupManager,
	DataManager,
	TimerManager,
	MainManager,
	SubManagerLvl1,
	SubManagerLvl2,
	SubManagerLvl3,
	Default
}
