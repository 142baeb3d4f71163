/// <summary>
/// Saves to and restores from a memory stream; ReadFrom reports success.
/// </summary>
public interface BlMemoryStreamHandler
{
	void WriteTo(BlMemoryStream destination);
	bool ReadFrom(BlMemoryStream source);
}
