using System;
using System.Collections.Generic;
using UnityEngine;

namespace Carbon.Core.Unity
{
	/// <summary>
	/// The load of one asset bundle, as returned by <see cref="AssetBundleManager.LoadBundleAsync"/>: callbacks given to
	/// <see cref="OnDone"/> run once the bundle has loaded (at once if it already has), with null when it could not be loaded.
	/// </summary>
	public sealed class BundleLoadHandle
	{
		/// <summary>
		/// Holds callbacks added before the load finished; it is emptied once they have run.
		/// </summary>
		private readonly List<Action<AssetBundle>> mCallbacks = new List<Action<AssetBundle>>();
		private AssetBundle mBundle;
		private bool mDone;

		public void OnDone(Action<AssetBundle> onDone)
		{
			if (mDone)
			{
				onDone(mBundle);
			}
			else
			{
				mCallbacks.Add(onDone);
			}
		}

		internal void Complete(AssetBundle bundle)
		{
			mBundle = bundle;
			// Marked done before the callbacks run, so an OnDone call made inside a callback runs
			// at once instead of changing the list being iterated.
			mDone = true;
			foreach (Action<AssetBundle> callback in mCallbacks)
			{
				callback(bundle);
			}
			mCallbacks.Clear();
		}
	}
}
