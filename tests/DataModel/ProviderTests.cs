/*
 * Tests the data providers. These are a fixed-capacity value provider, a provider of cached values
 * shared through UICache, the cache's ways of dropping entries, and a filtered, sorted view over
 * another provider. Cached is a minimal cached string whose validity a test can switch off. Values
 * reads a provider's items back as ints so results compare as arrays.
 */
using System.Linq;
using Carbon.Core.Collections;
using Carbon.UI.Unity.DataProviders;
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class ProviderTests : UITestHost
	{
		/// <summary>
		/// Valid feeds IsValid, so a test can mark an entry invalid and then force it dirty; Equals
		/// compares the held string.
		/// </summary>
		public class Cached : UICachedValue<string, Cached>
		{
			public bool Valid = true;
			protected override bool IsValid => Valid;
			protected override UIDataProfileSampleNames ProfileSampleNames => UIDataProfileSampleNameProvider<Cached>.SampleNames;
			public override bool Equals(string value) { return Value == value; }
		}

		private static Collection<T> Items<T>(params T[] items) { return new Collection<T>(items); }

		private static int[] Values(IUIDataProvider provider)
		{
			// Each item is cast to UIInt, so this works only on providers holding UIInt items.
			return Enumerable.Range(0, provider.Count).Select(i => ((UIInt)provider.GetItemAtIndex(i)).Value).ToArray();
		}

		[Fact]
		public void ValueProviderFillsToCapacityAndNotifiesChanges()
		{
			// With capacity 2, the refresh with three values keeps only 4 and 5. That is why the
			// second refresh with those same two values counts as no change.
			UIValueProvider<int, UIInt> provider = new UIValueProvider<int, UIInt>(2);
			int changes = 0;
			((IUIDataProvider)provider).OnChange += () => changes++;
			provider.Refresh(Items(4, 5, 6));
			provider.Refresh(Items(4, 5));
			Assert.Equal(1, changes);
			Assert.Equal(new[] { 4, 5 }, Values(provider));
			Assert.Equal(4, provider.First.Value.Value);
			Assert.Equal(2, provider.Length.Value);
			Assert.True(provider.ContainsMany.Value);
			Assert.False(provider.IsEmpty.Value || provider.ContainsOne.Value);
			// Both lookups match by value: a fresh UIInt holding 5 is found at index 1, while 6
			// was cut off by the capacity and gives -1.
			Assert.Equal(1, provider.GetIndexOfItem(new UIInt { Value = 5 }));
			Assert.Equal(-1, provider.GetIndexOfItem(new UIInt { Value = 6 }));
			Assert.Equal(1, provider.GetIndexOfValue(new UIInt { Value = 5 }));
			Assert.Equal(1, provider.GetIndexOfValue(provider[1]));
			provider.Refresh(Items(7));
			Assert.True(provider.ContainsOne.Value);
			provider.Clear();
			// Three changes: the first fill, the refresh to 7 and the clear.
			Assert.Equal(3, changes);
			Assert.Equal(0, provider.Count);
			Assert.Null(provider.First.Value);
			Assert.True(provider.IsEmpty.Value);
		}

		[Fact]
		public void CachedProviderSharesDataAndReleasesUnreferencedData()
		{
			// The repeated key "a" resolves to one shared cache entry, so index 0, index 2 and
			// First hold the same object.
			UICachedValueProvider<string, Cached> provider = new UICachedValueProvider<string, Cached>(3);
			provider.Refresh(Items("a", "b", "a"));
			Cached a = UICache<string, Cached>.GetCachedData("a");
			Assert.Same(a, provider[0].Value);
			Assert.Same(a, provider[2].Value);
			Assert.Same(a, provider.First.Value);
			// A string built at runtime still matches, so lookup compares content, not reference.
			Assert.Equal(1, provider.GetIndexOfValue(new Cached { Value = new string('b', 1) }));
			// Once index 0's value is cleared, the first match for "a" is index 2.
			provider[0].ClearValue();
			Assert.Equal(2, provider.GetIndexOfValue(new Cached { Value = "a" }));
			// Refreshing to "c" drops the last references to "a" and "b", so both leave the cache
			// and the old entry loses its value.
			provider.Refresh(Items("c"));
			Assert.Null(UICache<string, Cached>.GetCachedData("a"));
			Assert.Null(UICache<string, Cached>.GetCachedData("b"));
			Assert.False(a.HasValue);
			Assert.Same(UICache<string, Cached>.Get("c"), provider.First.Value);
		}

		/// <summary>
		/// Three ways out of the cache. Invalidate by key clears an entry at once. An entry
		/// reporting invalid is dropped on the frame after it is forced dirty. InvalidateAll clears
		/// every entry, so a later Get builds a fresh one.
		/// </summary>
		[Fact]
		public void InvalidatedDataLeavesTheCache()
		{
			Cached x = UICache<string, Cached>.Get("x");
			Cached y = UICache<string, Cached>.Get("y");
			UICache<string, Cached>.Invalidate("x");
			Assert.False(x.HasValue);
			Assert.Null(UICache<string, Cached>.GetCachedData("x"));
			y.Valid = false;
			y.ForceDirty();
			Host.RunFrame();
			Assert.False(y.HasValue);
			Assert.Null(UICache<string, Cached>.GetCachedData("y"));
			Cached z = UICache<string, Cached>.Get("z");
			UICache<string, Cached>.InvalidateAll();
			Assert.False(z.HasValue);
			Assert.Equal("z", UICache<string, Cached>.Get("z").Value);
		}

		[Fact]
		public void FilteredViewFiltersSortsAndFollowsSource()
		{
			UIValueProvider<int, UIInt> source = new UIValueProvider<int, UIInt>(8);
			source.Refresh(Items(5, 2, 8, 3));
			FilteredViewDataProvider view = new FilteredViewDataProvider(8);
			int changes = 0;
			view.OnChange += () => changes++;
			view.SetSource(source);
			// The filter keeps values above 2 and the sort is ascending, so 5, 2, 8, 3 becomes 3,
			// 5, 8.
			view.SetFilter(d => ((UIInt)d).Value > 2, false);
			view.SetSort((l, r) => ((UIInt)l).Value.CompareTo(((UIInt)r).Value), false);
			Assert.Equal(new[] { 3, 5, 8 }, Values(view));
			// Source item 0 (5) sits at view index 1, while source item 1 (2) is filtered out.
			Assert.Equal(1, view.GetIndexOfItem(source[0]));
			Assert.Equal(-1, view.GetIndexOfItem(source[1]));
			// Refreshing the source re-applies filter and sort: 9, 1, 4 becomes 4, 9.
			source.Refresh(Items(9, 1, 4));
			Assert.Equal(new[] { 4, 9 }, Values(view));
			Assert.Equal(3, changes);
			// Clearing the source empties the view, and reading past its end gives null rather
			// than throwing.
			view.SetSource(null);
			Assert.Equal(0, view.Count);
			Assert.Null(view.GetItemAtIndex(0));
		}
	}
}
