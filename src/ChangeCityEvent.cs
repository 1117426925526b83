/// <summary>
/// Loading-tip index of a city change; 0 leaves the loading screen on its ordinary tip.
/// </summary>
public class ChangeCityEvent
{
	public const int CHANGECITYEVENT_PATROL = 0;
}
