/*
 * A lazily created shared logger that writes each message to Unity's console as "[tag] message".
 */
using UnityEngine;

public class BlLogManager
{
	private static BlLogManager instance;

	public static BlLogManager Instance
	{
		get
		{
			if( instance == null )
			{
				instance = new BlLogManager();
			}

			return instance;
		}
	}

	public void Log( string tag, string message )
	{
		Debug.Log( "[" + tag + "] " + message );
	}
}
