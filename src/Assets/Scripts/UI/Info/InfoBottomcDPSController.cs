using UnityEngine;

public class InfoBottomcDPSController : MonoBehaviour
{
    private BlUISpriteStringPanel panel;

    // 1초마다 업데이트.
    private float remainingUpdateTime;
    private float updateTime = 1;

    private float originalScale = 0.26f;

    // Use this for initialization
    void Start()
    {
        panel = GetComponent<BlUISpriteStringPanel>();
        // Captured once so each refresh scales from the starting size instead of compounding the
        // previous shrink.
        originalScale = panel.transform.localScale.x;
        // Zero makes the first frame refresh immediately.
        remainingUpdateTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        remainingUpdateTime -= Time.deltaTime;
        if (remainingUpdateTime < 0)
        {
            remainingUpdateTime = updateTime;

            double val = BlSingleton<GameSaveDataManager>.Instance.gnb_battleSceneDamage.Get();

            // 숫자 표시 형식을 지수 표기법으로 바꾸기 위해 수정 합니다.
            string valueString = BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(val);

            // 숫자가 커지면 텍스트 초기 크기값을 조정 합니다.
            float scaleChange = (BlSingleton<ExpMarkDataTable>.Instance.Exponent(val) >= 102)
            ? (0.85f)
            : (BlSingleton<ExpMarkDataTable>.Instance.Exponent(val) >= 93) ? 0.94f : 1;

            // An exponent of 102 or more gives 0.85, so a base of 0.26 becomes 0.221.
            panel.transform.localScale = BlVector2Helper.Create(originalScale * scaleChange, originalScale * scaleChange);

            panel.data = valueString;
        }
    }
}
