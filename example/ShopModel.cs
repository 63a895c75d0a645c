using Carbon.Attributes;
using Carbon.Core.Collections;
using Carbon.UI.Unity;

namespace Carbon.UI.Example
{
	// The example's model, as a game defines its models: a localised title, a list of item names and a click handler.
	[DataModelObject]
	public class ShopModel : UIStandaloneData
	{
		[DataBindable] public UIText Title;
		[DataBindable] public UIValueProvider<string, UIString> Items = new UIValueProvider<string, UIString>(3);

		private readonly Collection<string> mStock = new Collection<string>(new[] { "Sword", "Shield", "Potion" });

		protected override UIDataProfileSampleNames ProfileSampleNames => UIDataProfileSampleNameProvider<ShopModel>.SampleNames;

		public ShopModel()
		{
			Title.Value = "SHOP_TITLE";
			Items.Refresh(mStock);
		}

		[DataEvent]
		public void OnBuy(UIEvent uiEvent)
		{
			mStock.RemoveAt(0);
			Items.Refresh(mStock);
			Title.Value = "SHOP_TITLE_SOLD";
		}
	}
}
