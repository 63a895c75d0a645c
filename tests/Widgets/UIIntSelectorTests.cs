/*
 * Tests the integer selector, which activates the GameObjects listed under the selected id and
 * deactivates the rest. NewSelector builds four objects and three ids, and Active reads each
 * object's activeSelf in order for comparison.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UIIntSelectorTests : WidgetTestHost
	{
		private GameObject[] mObjects;

		private UIIntSelector NewSelector(int id)
		{
			mObjects = Enumerable.Range(0, 4).Select(i => new GameObject("o" + i)).ToArray();
			UIIntSelector selector = Make<UIIntSelector>("Selector", null, ("m_SelectedId", id));
			// Ids 1 and 2 share mObjects[1]; id 3 owns only mObjects[3].
			Host.SetField(selector, "m_SelectorDataList", new List<UIIntSelector.SelectorData>
			{
				new UIIntSelector.SelectorData { Id = 1, DataList = new List<GameObject> { mObjects[0], mObjects[1] } },
				new UIIntSelector.SelectorData { Id = 2, DataList = new List<GameObject> { mObjects[1], mObjects[2] } },
				new UIIntSelector.SelectorData { Id = 3, DataList = new List<GameObject> { mObjects[3] } }
			});
			return Wake(selector);
		}

		private bool[] Active()
		{
			return mObjects.Select(o => o.activeSelf).ToArray();
		}

		[Fact]
		public void AwakeActivatesTheSerializedIdsObjects()
		{
			NewSelector(3);

			Assert.Equal(new[] { false, false, false, true }, Active());
		}

		[Theory]
		[InlineData(1, new[] { true, true, false, false })]
		[InlineData(2, new[] { false, true, true, false })]
		public void SelectedIdActivatesItsObjectsAndDeactivatesTheOthers(int id, bool[] active)
		{
			// The selector starts on id 3, so mObjects[3] must be switched off when the new id's
			// objects come on.
			NewSelector(3).SelectedId = id;

			Assert.Equal(active, Active());
		}

		[Fact]
		public void SetSelectionTakesTheOwnersUserDataAndIgnoresAnEmptyOne()
		{
			UIIntSelector selector = NewSelector(3);
			selector.UserData = "1";
			selector.SetSelection(UISelectEvent.Get(selector));
			// An empty UserData must leave the id set from the earlier "1" in place.
			selector.UserData = "";
			selector.SetSelection(UISelectEvent.Get(selector));

			Assert.Equal(1, selector.SelectedId);
			Assert.Equal(new[] { true, true, false, false }, Active());
		}
	}
}
