/*
 * Tracks its own connected state as HasValue. Connect and Disconnect act only on a real state
 * change, running the subclass hook and then OnUpdate or SetDirty respectively.
 */
using Carbon.Core;

namespace Carbon.UI.Unity
{
	public abstract class UIStandaloneData : UIData
	{
		private bool mHasValue;

		public override bool HasValue => mHasValue;

		public void Connect()
		{
			if (mHasValue)
			{
				return;
			}

			mHasValue = true;
			OnConnect();
			OnUpdate();
		}

		public void Disconnect()
		{
			if (!mHasValue)
			{
				return;
			}

			mHasValue = false;
			OnDisconnect();
			SetDirty();
		}
	}
}
