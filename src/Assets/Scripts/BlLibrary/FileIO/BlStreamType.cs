/// <summary>
/// Tells whether a stream is set up for writing or reading.
/// </summary>
public enum BlStreamType
{
	WriteType,
	ReadType,
}
