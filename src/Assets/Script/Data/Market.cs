// sheet index of the price tables: *_Apple.csv = 0, *_Google.csv = 1
public enum Market
{
	/// <summary>
	/// These values index the per-market record lists and the sheet order, so renumbering them
	/// breaks lookups.
	/// </summary>
	Apple = 0,
	Google = 1
}
