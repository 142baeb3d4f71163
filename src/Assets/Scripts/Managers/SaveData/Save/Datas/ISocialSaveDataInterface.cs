/// <summary>
/// Save data contract for social state, with setup and suspend/resume hooks.
/// </summary>
public interface ISocialSaveDataInterface : BlMemoryStreamHandler
{
	void Initialize();
	void OnSuspend();
	void OnResume();
}
