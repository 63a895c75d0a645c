/*
 * Checks that UISettings.Instance loads the settings asset kept under the source tree, with its
 * default paths and null defaults, and logs nothing.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UISettingsTests : UITestHost
	{
		[Fact]
		public void InstanceLoadsShippedSettingsAsset()
		{
			string root = AppContext.BaseDirectory;
			// Climbs up from the build output to the first folder that holds src, which becomes
			// the data path.
			while (!Directory.Exists(Path.Combine(root, "src")))
			{
				root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
			}
			Application.dataPath = Path.Combine(root, "src");

			Assert.Equal("UI Settings", UISettings.Instance.name);
			Assert.Equal(("UI", "UI/Styles"), (UISettings.DefaultDataRoot, UISettings.StyleFolder));
			Assert.Null(UISettings.DefaultFontAsset);
			Assert.Null(UISettings.DefaultController);
			Assert.Null(UISettings.DefaultIcon);
			Assert.Empty(mLog);
		}
	}
}
