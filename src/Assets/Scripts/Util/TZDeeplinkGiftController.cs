/*
 * Watches the saved deep-link queue and turns coupon entries into gift drones carrying enzyme,
 * gold or crystals. A check starts when the component starts and each time the app resumes. It
 * polls for about five seconds, decoding one dequeued entry per pass. An entry pays out only if it
 * has four fields, begins with Coupon, has a positive value, and has an event code that
 * CheckEventCode does not flag. The event code is stored before the drone is requested.
 */
using UnityEngine;
using System.Collections;

public class TZDeeplinkGiftController : MonoBehaviour
{
    private float m_currentTime = 0;

    /// <summary>
    /// Members are numbered to match the coupon's id field.
    /// </summary>
    private enum DeeplinkGiftType
    {
        Enzyme = 0,
        Gold = 1,
        Crystal = 2,
    }


    Coroutine m_coroutine;
    void Start()
    {
        CheckDeeplink();
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause)
            CheckDeeplink();
    }

    private void CheckDeeplink()
    {
        // Resetting the shared counter also restarts the window of a checker that is still
        // running, and a new checker is started either way.
        if (m_coroutine != null)
            m_currentTime = 0;

        m_coroutine = StartCoroutine(DeeplinkChecker());
    }

    IEnumerator DeeplinkChecker()
    {
        m_currentTime = 0;
        

        // Every branch adds the frame time plus 0.5, so the loop makes at most ten passes.
        while (m_currentTime < 5)
        {
            m_currentTime += Time.deltaTime;

            string deeplinkData = string.Empty;
            if (BlSingleton<GameSaveDataManager>.Instance.eventReward.deepLinkData.Count > 0)
                deeplinkData = BlSingleton<GameSaveDataManager>.Instance.eventReward.deepLinkData.Dequeue();

            // An empty queue leaves an empty string, which splits into one field and fails the
            // count check.
            deeplinkData = Decryption(deeplinkData);
            string[] dataArray = deeplinkData.Split('+');

            // 값은 반드시 4개가 넘어옵니다.
            if(dataArray.Length != 4)
            {
                m_currentTime += 0.5f;
                yield return new WaitForSeconds(0.5f);
                continue;
            }

            // 쿠폰 지급 확인
            if (dataArray[0].CompareTo("Coupon") != 0)
            {
                m_currentTime += 0.5f;
                yield return new WaitForSeconds(0.5f);
                continue;
            }

            int id = dataArray[1].ToInt32();
            int value = dataArray[2].ToInt32();
            string eventCode = dataArray[3];
            

            // 보상이 없으면 패스합니다.
            if(value <= 0)
            {
                m_currentTime += 0.5f;
                yield return new WaitForSeconds(0.5f);
                continue;
            }

            if(BlSingleton<GameSaveDataManager>.Instance.eventReward.CheckEventCode(eventCode))
            {
                m_currentTime += 0.5f;
                yield return new WaitForSeconds(0.5f);
                continue;
            }

            BlSingleton<GameSaveDataManager>.Instance.eventReward.Add(eventCode);

            CreateDeeplinkGiftDrone(id, value);

            m_currentTime += 0.5f;
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void CreateDeeplinkGiftDrone(int identifier, int value)
    {
        DeeplinkGiftType giftType = (DeeplinkGiftType)identifier;

        // The reward is logged before the switch, so an id with no matching member is logged but
        // grants no drone.
        TZAnalyticsManager.LogDeeplinkReward(identifier);

        switch (giftType)
        {
            case DeeplinkGiftType.Enzyme:
                {
                    double num = 0;           // double 표기법
                    int exponent = 0;       // 지수 표시법 

                    // 적 타격 1회시 보상 공식 
                    double currentRewardValue 
                        = BlSingleton<ZombieDataTableStage>.Instance.TotalEnzymeReward(BlSingleton<GameSaveDataManager>.Instance.stage.currentTier,
                        BlSingleton<GameSaveDataManager>.Instance.stage.currentWave);

                    // 딥링크로 넘어온 인셋 가중치 적용 
                    currentRewardValue = currentRewardValue * value;

                    // The per-hit enzyme reward for the current tier and wave is multiplied by the
                    // coupon value, so 120 times 3 gives 360. That total is then split into the
                    // number and exponent that the drone request takes.
                    CurrencyHelper.GetTotalCurrencyToExponential(currentRewardValue, out num, out exponent);

                    BlSingletonMonoBehaviourObject<DroneManager>.Instance.RequestDeeplinkGiftDrones(DroneController.Present.Enzyme,
                        (float)num, exponent);
                }
                break;
            case DeeplinkGiftType.Gold:
                {
                    double num = 0;
                    int exponent = 0;

                    double currentRewardValue = VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.GenerateGoldPerTap;
                    currentRewardValue = currentRewardValue * value;

                    CurrencyHelper.GetTotalCurrencyToExponential(currentRewardValue, out num, out exponent);

                    BlSingletonMonoBehaviourObject<DroneManager>.Instance.RequestDeeplinkGiftDrones(DroneController.Present.Gold,
                        (float)num, exponent);
                }
                break;
            case DeeplinkGiftType.Crystal:
                {
                    // Crystals pass the coupon value itself with exponent 0 and are also logged as
                    // acquired play crystals.
                    double num = value;     // 플레이 크리스탈은 32767 이상으로 필드가 표시 안되서 일단 이렇게 처리함
                    TZAnalyticsManager.LogAcquiredPlayCrystal(value, "connectReward");

                    BlSingletonMonoBehaviourObject<DroneManager>.Instance.RequestDeeplinkGiftDrones(DroneController.Present.Crystal,
                                            (float)num, 0);
                }
                break;
        }
    }

    private string Decryption(string data)
    {
        // Reorders the characters in three steps, then maps each one. For four characters at
        // positions 0,1,2,3, the pair swap gives 1,0,3,2, the reversal gives 2,3,0,1, and the half
        // swap gives 0,1,2,3.
        char[] c = data.ToCharArray();
        int listLength = c.Length; 

        // 앞에 짝수 자리와 뒤에 홀수자리 위치 변경
        for (int i = 0; i < listLength - 1; i += 2)
        {
            int a = i + 1;

            char temp = c[i];
            c[i] = c[a];
            c[a] = temp;
        }

        // 앞부분과 뒷부분의 위치를 바꿔줌
        for (int i = 0; i < listLength / 2; ++i)
        {
            int a = listLength - (i + 1);
            char temp = c[i];
            c[i] = c[a];
            c[a] = temp;
        }

        // 뒷부분과 앞부분의 다시 절반을 기준으로 위치 변경
        for (int i = 0; i < listLength / 2; ++i)
        {
            // For an odd length, the last character lies outside both halves and is not moved
            // here.
            int a = listLength / 2 + i;

            char temp = c[i];
            c[i] = c[a];
            c[a] = temp;
        }

        // int형 변수 c[a]에 대한 조건값
        for (int i = 0; i < listLength; i++)
        {
            int a = ConvertChar(System.Convert.ToInt32(c[i]));
            // A single mapped value of 0 or less, or 255 or more, turns the whole result into an
            // empty string.
            if (a <= 0 || a >= 255)
                return string.Empty;

            c[i] = System.Convert.ToChar(a);
        }

        return new string(c);
    }

    // 영어만 있음
    private int ConvertChar(int charValue)
    {
        // Digits and upper- and lower-case letters are mirrored within their own ranges, so '0'
        // becomes '9', 'A' becomes 'Z' and 'b' becomes 'y'. Other characters pass through
        // unchanged.
        if (charValue >= (int)'0' && charValue <= (int)'9')
            charValue = '0' + Mathf.Abs(((int)'9') - charValue);

        if (charValue >= (int)'A' && charValue <= (int)'Z')
            charValue = 'A' + Mathf.Abs(((int)'Z') - charValue);

        if (charValue >= (int)'a' && charValue <= (int)'z')
            charValue = 'a' + Mathf.Abs(((int)'z') - charValue);

        // '+' and '!' (43 and 33) are exchanged, and the else keeps a value that was just swapped
        // from being swapped back.
        if (charValue == 43)
            charValue = 33;

        else if (charValue == 33)
            charValue = 43;

        return charValue;
    }
}
