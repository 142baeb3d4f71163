// 동적 메시지 상태
public enum DynamicMessageStatus
{
    /// <summary>
    /// Ready is 0, so a default-initialised status reads as Ready.
    /// </summary>
    Ready = 0,
    Opening,
    Show,
    Closing,
    Finish,
}
