/*
 * Checks that a label's legacy binding data, chosen by its BindingID, is written into its
 * serialized data, and that deleting drops the bindings. With the ID "legacy", migration succeeds,
 * gives a new cache ID and the method parameters { "a" }, and the label then shows the player's
 * name. With the ID "none", migration returns false and leaves the same data object in place.
 */
using TMPro;
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class MigrationTests : UITestHost
	{
		private readonly UILabel mLabel;

		public MigrationTests()
		{
			mLabel = Create<UILabel>("Label", null, false);
		}

		[Fact]
		public void MigrationWritesLegacyFileToSerializedDataAndBindsFromIt()
		{
			Host.SetField(mLabel, "m_TextField", Create<TextMeshProUGUI>("Text", mLabel));
			mLabel.SerializedBindingData = new UIComponentDataBinding { BindingID = "legacy" };

			Assert.True(UIDataBindingHelpers.MigrateDataBindingDataToSerialized(mLabel));
			Assert.NotEqual("legacy", mLabel.BindingCacheID);
			Assert.Equal(new[] { "a" }, mLabel.SerializedBindingData.DataBindingGroups[0].DataBindings[0].MethodParameters);

			mLabel.gameObject.SetActive(true);
			mLabel.SetUIData(Model.Make());
			Host.RunFrame();
			Assert.Equal("Ann", mLabel.Text);
		}

		[Fact]
		public void MigrationWithoutFileChangesNothingAndDeleteDropsBindings()
		{
			UIComponentDataBinding data = new UIComponentDataBinding { BindingID = "none" };
			mLabel.SerializedBindingData = data;

			Assert.False(UIDataBindingHelpers.MigrateDataBindingDataToSerialized(mLabel));
			Assert.Same(data, mLabel.SerializedBindingData);
			UIDataBindingHelpers.DeleteBindingData(mLabel);
			Assert.False(mLabel.HasDataBindings());
		}
	}
}
