namespace Carbon.Attributes
{
	/// <summary>
	/// The game's attribute database; the UI only holds a reference to it.
	/// </summary>
	public interface IAttributeDatabase
	{
	}
}
