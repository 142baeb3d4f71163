// TZLoadingManager가 단계별로 처리하는 로딩 엔티티.
public interface ILoadingComponent
{
	void Initialize();

	/// <summary>
	/// Four numbered steps, each matched by number with an IsFinished query below.
	/// </summary>
	void ProcessStep1();
	void ProcessStep2();
	void ProcessStep3();
	void ProcessStep4();

	bool IsFinishedStep1();
	bool IsFinishedStep2();
	bool IsFinishedStep3();
	bool IsFinishedStep4();
}
