/*
 * Tests the connect, update and disconnect lifecycle of standalone data, using a model that counts
 * each hook and can mark itself dirty.
 */
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class StandaloneDataTests : UITestHost
	{
		[DataModelObject]
		public class Model : UIStandaloneData
		{
			[DataBindable] public UIString Title;
			public int Connects, Updates, Disconnects;
			protected override UIDataProfileSampleNames ProfileSampleNames => UIDataProfileSampleNameProvider<Model>.SampleNames;
			protected override void OnConnect() { Connects++; }
			protected override void OnUpdate() { Updates++; }
			protected override void OnDisconnect() { Disconnects++; }
			public void Change() { SetDirty(); }
		}

		[Fact]
		public void ConnectedDataUpdatesOnceWhenDirty()
		{
			Model model = new Model();
			// The second Connect is ignored; connecting runs OnConnect and one update straight
			// away.
			model.Connect();
			model.Connect();
			Assert.Equal(1, model.Connects);
			Assert.Equal(1, model.Updates);
			model.Change();
			// Two frames after one change give a single extra update, so the update clears the
			// dirty flag.
			Host.RunFrame();
			Host.RunFrame();
			Assert.Equal(2, model.Updates);
			Assert.False(model.IsDirty);
			// Disconnect also runs only once. It leaves the model dirty and without a value, and
			// no update follows on the next frame.
			model.Disconnect();
			model.Disconnect();
			Assert.Equal(1, model.Disconnects);
			Assert.True(model.IsDirty);
			Host.RunFrame();
			Assert.Equal(2, model.Updates);
			Assert.False(model.HasValue);
		}
	}
}
