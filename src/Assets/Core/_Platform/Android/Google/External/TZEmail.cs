/*
 * Builds a customer-support email and hands the recipient, subject and body to BlEmail. The body
 * pairs localized labels with the device model, the app and patch versions, the OS name, the cloud
 * user ID and the store name, one pair per line.
 */
using UnityEngine;
using System.Text;

public class TZEmail : MonoBehaviour {
	public TZEmail() { 
	}
	private static string tapZombieEmailAddress = "support@tapgame.example";
	
    public static void SendSupportEmail() {
        // Each block appends a localized label, then its value, then a line break, so the body
        // reads as one label-value pair per line.
        StringBuilder textLieast = new StringBuilder();

        textLieast.Append(BlSingleton<StringDataTable>.Instance.Get("csm004"));
        textLieast.Append(BlDeviceInfo.GetDeviceModel());
        textLieast.AppendLine();

        // 앱 버전 확인하는 법.
        textLieast.Append(BlSingleton<StringDataTable>.Instance.Get("csm005"));
        // The app version is a fixed literal, followed in brackets by the embedded patch version.
        textLieast.AppendFormat("{0}({1})", "1.0.5", GameConstants.EmbededPatchVersion);
        textLieast.AppendLine();

        textLieast.Append(BlSingleton<StringDataTable>.Instance.Get("csm006"));
        textLieast.Append(BlDeviceInfo.GetOSName());
        textLieast.AppendLine();

        textLieast.Append(BlSingleton<StringDataTable>.Instance.Get("csm007"));
        textLieast.Append(BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID);
        textLieast.AppendLine();

        textLieast.Append(BlSingleton<StringDataTable>.Instance.Get("csm008"));

		// The store name is fixed here rather than detected at runtime.
		textLieast.Append("Google");
        textLieast.AppendLine();

        textLieast.Append(BlSingleton<StringDataTable>.Instance.Get("csm010"));
        textLieast.AppendLine();

        // The subject ends with the cloud user ID, so it matches the ID line in the body.
        string emailTitle = BlSingleton<StringDataTable>.Instance.Get("csm003") + BlSingleton<GameSaveDataManager>.Instance.systemInfo.cloudUserID;
        BlEmail.SendEmail(tapZombieEmailAddress, emailTitle, textLieast.ToString());
    }
}
