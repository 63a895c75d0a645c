using System;
using System.Collections.Generic;
using UnityEngine;

namespace Carbon.Core.Unity
{
	/// <summary>
	/// The pending (or finished) load of one asset bundle, as returned by <see cref="AssetBundleManager.LoadBundleAsync"/>.
	/// Callbacks given to <see cref="OnDone"/> run once the bundle has loaded (at once if it already has); if the bundle
	/// cannot be loaded they are dropped and the manager logs an error.
	/// </summary>
	public sealed class BundleLoadHandle
	{
		private readonly string mBundleName;
		private List<Action<AssetBundle>> mCallbacks;
		private AssetBundle mBundle;
		private bool mIsDone;
		private bool mFailed;

		internal BundleLoadHandle(string bundleName)
		{
			mBundleName = bundleName;
		}

		internal BundleLoadHandle(string bundleName, AssetBundle loadedBundle) : this(bundleName)
		{
			mBundle = loadedBundle;
			mIsDone = true;
		}

		public void OnDone(Action<AssetBundle> onDone)
		{
			if (onDone == null)
			{
				throw new ArgumentNullException("onDone");
			}

			if (mIsDone)
			{
				if (!mFailed)
				{
					Invoke(onDone, mBundle);
				}
				return;
			}

			if (mCallbacks == null)
			{
				mCallbacks = new List<Action<AssetBundle>>(2);
			}
			mCallbacks.Add(onDone);
		}

		internal void Complete(AssetBundle bundle)
		{
			if (mIsDone)
			{
				return;
			}

			mBundle = bundle;
			mIsDone = true;

			List<Action<AssetBundle>> callbacks = mCallbacks;
			mCallbacks = null;
			if (callbacks != null)
			{
				foreach (Action<AssetBundle> callback in callbacks)
				{
					Invoke(callback, bundle);
				}
			}
		}

		internal void Fail()
		{
			if (mIsDone)
			{
				return;
			}

			mIsDone = true;
			mFailed = true;
			mCallbacks = null;
		}

		private void Invoke(Action<AssetBundle> callback, AssetBundle bundle)
		{
			// One failing callback must not keep the others from hearing about the load
			try
			{
				callback(bundle);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError(String.Format("[AssetBundleManager] OnDone callback for bundle '{0}' failed: {1}", mBundleName, e));
			}
		}
	}
}
