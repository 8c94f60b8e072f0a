/// <summary>
/// Process-wide player name and the one shared game server service.
/// </summary>
public class GlobalManager
{
	public static string playerName = string.Empty;
	public static GameManagerPhpService GameManagerService = new GameManagerPhpService();
}
