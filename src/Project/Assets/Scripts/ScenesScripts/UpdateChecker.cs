/*
 * Decides at startup whether to show an update popup and waits until the flow may go on. A forced
 * update opens a popup whose buttons both quit the application, and the coroutine keeps waiting.
 * If the server version differs from the built-in version, a recommend popup appears on every
 * fifth check. Its cancel button lets the coroutine finish through SetUpdateDone. If the versions
 * match, the counter resets and the check finishes at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UpdateChecker
{
	bool m_processDone;

	public IEnumerator CheckUpdateVersion()
	{
		bool forceUpdate = ServerInfo.Instance.IsUpdatedNeeded;

		if(forceUpdate)
		{
			UpdateForcePopup forcePopup = new UpdateForcePopup();
			forcePopup.CreatePopup();
		}else{
			// Any difference counts, not only a newer server version.
			if (ServerInfo.Instance.LatestVersion.CompareTo ("1.0.5") != 0)
			{
				// 앱 업데이트를 5번에 한 번 띄운다.
				if(BlSingleton<GameSaveDataManager>.Instance.updating.updateNotiCount %5 == 0)
				{
					UpdateRecommandPopup recommandPopup = new UpdateRecommandPopup();
					recommandPopup.CreatePopup(this);
				}
				else
				{
					m_processDone = true;
				}

				// The counter goes up on each differing check, whether or not the popup was shown.
				BlSingleton<GameSaveDataManager>.Instance.updating.updateNotiCount++;
			} 
			else
			{
				BlSingleton<GameSaveDataManager>.Instance.updating.updateNotiCount = 0;
				m_processDone = true;
			}
		}

		// Nothing resets m_processDone, so running this again on the same instance finishes at
		// once.
		while (!m_processDone)
		{
			yield return null;
		}
	}

	public void SetUpdateDone()
	{
		m_processDone = true;
	}

}

public class UpdateForcePopup
{
	public void CreatePopup()
	{
		// Puts the server's latest version into the message template and adds a store-guide line.
		string contents = string.Format (BlSingleton<StringDataTable> .Instance.Get ("upd002"), ServerInfo.Instance.LatestVersion);
		string guidText = string.Format (BlSingleton<StringDataTable> .Instance.Get ("upd003"), "Google");
		UIPopupManager.CreateTwoButtonPopup (
			BlSingleton<StringDataTable> .Instance.Get ("upd001"), 
			contents + "\n\n" + guidText,
			BlSingleton<StringDataTable> .Instance.Get ("upd006"), 
			BlSingleton<StringDataTable> .Instance.Get ("upd005"), 
			OnCancelButtonClicked, 
			OnUpdateButtonClicked);
	}

	public void OnUpdateButtonClicked()
	{
		// 링크 해주고 끈다.
		Application.OpenURL ("http://store-link.example/storelink.html");
		// Quits right after opening the store page, so the game does not go on with the old
		// version.
		Application.Quit ();
	}

	public void OnCancelButtonClicked()
	{
		Application.Quit ();
	}
}

public class UpdateRecommandPopup
{
	/// <summary>
	/// Lets the cancel button release the waiting coroutine.
	/// </summary>
	public UpdateChecker m_updateCheckClass;

	public void CreatePopup(UpdateChecker updateChecker)
	{
		string contents = string.Format (BlSingleton<StringDataTable> .Instance.Get ("upd002"), ServerInfo.Instance.LatestVersion);
		string guidText = string.Format (BlSingleton<StringDataTable> .Instance.Get ("upd004"), "Google");
		UIPopupManager.CreateTwoButtonPopup (
			BlSingleton<StringDataTable> .Instance.Get ("upd001"), 
			contents + "\n\n" + guidText,
			BlSingleton<StringDataTable> .Instance.Get ("upd007"), 
			BlSingleton<StringDataTable> .Instance.Get ("upd005"), 
			OnCancelButtonClicked, 
			OnUpdateButtonClicked);

		m_updateCheckClass = updateChecker;
	}

	public void OnUpdateButtonClicked()
	{
		// 링크 해주고 끈다.
		Application.OpenURL ("http://store-link.example/storelink.html");
		Application.Quit ();
	}

	public void OnCancelButtonClicked()
	{
		// Guards the case where CreatePopup was never called, since this field is set only there.
		if(m_updateCheckClass != null)
		{
			m_updateCheckClass.SetUpdateDone();
		}
	}
}
