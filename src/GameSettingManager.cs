/// <summary>
/// Test settings: with IsGameTestFlag on, a tap stops the swing at SwingAngle wherever it was.
/// </summary>
public class GameSettingManager : SingletonUnity<GameSettingManager> {
	public static bool IsGameTestFlag;

	public float SwingAngle;
}
