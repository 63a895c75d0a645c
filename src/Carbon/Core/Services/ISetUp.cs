namespace Carbon.Core.Services
{
	/// <summary>
	/// Implemented by objects that are set up once their services are bound and torn down before they are unbound.
	/// </summary>
	public interface ISetUp
	{
		void SetUp();

		void TearDown();
	}
}
