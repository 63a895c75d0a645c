namespace Carbon.Core.Services
{
	/// <summary>
	/// Implemented by objects that use a service: the service locator calls Bind when the service becomes available
	/// to the user and Unbind when it goes away.
	/// </summary>
	public interface IUse<TService>
	{
		void Bind(TService service);

		void Unbind(TService service);
	}
}
