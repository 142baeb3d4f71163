/// <summary>
/// Declares a single parameterless Log method for implementers to provide.
/// </summary>
public interface BlLogger
{
	void Log();
}
