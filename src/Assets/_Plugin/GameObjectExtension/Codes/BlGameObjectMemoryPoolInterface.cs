// 메모리 풀에서 꺼내질 때 호출된다.
public interface BlGameObjectMemoryPoolInterface
{
	/// <summary>
	/// Runs on each reuse; Unity's Awake does not run again for a pooled object, so per-use setup
	/// goes here.
	/// </summary>
	void AwakeFromGameObjectMemoryPool();
}
