/// <summary>
/// Names of the lobby pages, as LobbyInfo.CurrLobbyPage and SendMessageToPage take them.
/// </summary>
public static class UIPage
{
	public const string UIFieldMapMenu = "UIFieldMapMenu";
	public const string UICityMenu = "UICityMenu";
}
