/// <summary>
/// The in-game debug console, started when the settings ask for it.
/// </summary>
public class TinyConsoleController : SingletonMonoBehaviour<TinyConsoleController>
{
	public bool IsInitialized { get; private set; }

	public void Init()
	{
		IsInitialized = true;
	}
}
