/// <summary>
/// Per-coin durations in seconds for the appear, idle and flight phases.
/// </summary>
public class DynamicCoinScript : UnityEngine.MonoBehaviour
{
	public float appearTime	= 0.5f;
	public float idleTime	= 5.0f;
	public float flyingTime	= 5.0f;
}
