/// <summary>
/// Save data contract for notices: stream handling plus setup and teardown.
/// </summary>
public interface INoticeSaveDataInterface : BlMemoryStreamHandler
{
	void Initialize();
	void Release();
}
