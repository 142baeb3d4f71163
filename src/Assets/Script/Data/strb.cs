using System.Text;

// log line builder of the table records: strb.Set( "..." ).Append( x ).Debug();
public static class strb
{
	/// <summary>
	/// Returns a new builder on each call, so log lines never share text.
	/// </summary>
	public static StringBuilder Set( string text )
	{
		return new StringBuilder( text );
	}

	/// <summary>
	/// Writes the built text at normal log level.
	/// </summary>
	public static void Debug( this StringBuilder builder )
	{
		UnityEngine.Debug.Log( builder.ToString() );
	}
}
