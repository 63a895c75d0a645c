/*
 * Checks how a bound view finds its data through its context. Inherited paths resolve through the
 * nearest bound ancestor, Explicit takes the data given by SetUIData or PassUIDataFromComponent,
 * and GameRoot binds from the binder's root. Each test builds its views, calls Run to set the
 * shared model as root, and then changes data and runs frames to see what reaches the labels.
 */
using System.Collections.Generic;
using Xunit;
using UnityEngine;
using static Carbon.UI.Unity.UIDataBindingData.ContextType;

namespace Carbon.UI.Unity.Tests
{
	public class ContextTests : BindingTestHost
	{
		/// <summary>
		/// A second model whose title "other" tells its values apart from mModel's "hi".
		/// </summary>
		private readonly Model mOther = Model.Make("other");

		[Fact]
		public void InheritedPathsResolveThroughAncestors()
		{
			// The player box sets the context for its children. An empty path means the player
			// itself, and ".." means the model above it. The direct label instead reaches the name
			// through the two-step path "Player/Name" and binds ".", the result itself.
			Box player = View<Box>(null, Inherited, "Player");
			UILabel name = View<UILabel>(player, Inherited, "", Property("Name", "Text"));
			UILabel title = View<UILabel>(player, Inherited, "..", Property("Title", "Text"));
			UILabel direct = View<UILabel>(null, Inherited, "Player/Name", Property(".", "Text"));
			Run();
			Assert.Equal(("Ann", "hi", "Ann"), (name.Text, title.Text, direct.Text));
			Assert.Same(mModel.Player, mBinder.GetData(name));
		}

		[Fact]
		public void ExplicitBindsUnderSetUIDataUntilClearedWhileGameRootBindsFromRoot()
		{
			Box panel = View<Box>(null, Explicit, "");
			UILabel label = View<UILabel>(panel, Inherited, "", Property("Title", "Text"));
			// GameRoot skips the panel's explicit data and binds from the binder's root, so this
			// label keeps "hi" while its sibling shows "other".
			UILabel root = View<UILabel>(panel, GameRoot, "", Property("Title", "Text"));
			Run();
			panel.SetUIData(mOther);
			Host.RunFrame();
			Assert.Equal(("other", "hi"), (label.Text, root.Text));
			Assert.Same(mModel, mBinder.GetData(root));

			// After ClearUIData the label keeps its last text "other" but has no data any more, so
			// the later title change does not reach it.
			panel.ClearUIData();
			mOther.Title.Value = "changed";
			Host.RunFrame();
			Assert.Equal("other", label.Text);
			Assert.Null(mBinder.GetData(label));
		}

		[Fact]
		public void PassAndClearUIDataFromComponent()
		{
			Box source = View<Box>(null, Inherited, "Player");
			Box panel = View<Box>(null, Explicit, "");
			UILabel label = View<UILabel>(panel, Inherited, "", Property("Name", "Text"));
			Run();
			// Passes the data bound at source (the player) on to the panel. A clear event coming
			// from the panel itself leaves that data in place; only an event from source clears
			// it.
			panel.PassUIDataFromComponent(UIRefreshEvent.Get(source));
			Host.RunFrame();
			Assert.Equal("Ann", label.Text);

			panel.ClearUIDataFromComponent(UIRefreshEvent.Get(panel));
			Assert.Same(mModel.Player, mBinder.GetData(label));
			panel.ClearUIDataFromComponent(UIRefreshEvent.Get(source));
			Assert.Null(mBinder.GetData(label));
		}

		[Fact]
		public void ExplicitDataStopsWhileDisabled()
		{
			Box panel = View<Box>(null, Explicit, "");
			UILabel label = View<UILabel>(panel, Inherited, "", Property("Title", "Text"));
			Run();
			panel.SetUIData(mOther);
			// While the panel is disabled its explicit data stops updating the label. The pending
			// change shows once the panel is enabled again and a frame runs.
			panel.enabled = false;
			mOther.Title.Value = "b";
			Host.RunFrame();
			Assert.Equal("other", label.Text);

			panel.enabled = true;
			Host.RunFrame();
			Assert.Equal("b", label.Text);
		}

		[Theory]
		[InlineData("Disabled", true, UIEvent.EventType.ComponentDisabled)]
		[InlineData("Visible", false, UIEvent.EventType.Hide)]
		[InlineData("Trigger", true, UIEvent.EventType.Trigger)]
		public void ComponentPropertiesFollowModel(string view, bool value, UIEvent.EventType fired)
		{
			// Binds Flag to one bool property of UIComponent. The test checks that the property
			// took the value and that exactly the matching event was raised, for example Visible
			// set to false raising Hide.
			Box box = View<Box>(null, Inherited, "", Property("Flag", view));
			List<UIEvent.EventType> seen = new List<UIEvent.EventType>();
			box.RegisterEvent(fired, e => seen.Add(e.Type));
			mModel.Flag.Value = value;
			Run();
			Assert.Equal(value, typeof(UIComponent).GetProperty(view).GetValue(box));
			Assert.Equal(new[] { fired }, seen);
		}
	}
}
