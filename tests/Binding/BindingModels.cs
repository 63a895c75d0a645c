/*
 * Declares the models and views the binding tests share. Model holds one bindable field of each
 * kind plus a nested PlayerModel, with an event handler, a data method and a plain click counter
 * beside them. BindingTestHost builds each view through View: a label gets a text child and a
 * texture gets a RawImage, and then the view is bound and activated. Run makes the shared model
 * the binder's root and runs one frame, so bound views pick up its values.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Carbon.UI.Unity.Tests
{
	public enum Kind { A, B }

	[DataModelObject]
	public class PlayerModel : UIStandaloneData
	{
		[DataBindable] public UIString Name;
		protected override UIDataProfileSampleNames ProfileSampleNames => UIDataProfileSampleNameProvider<PlayerModel>.SampleNames;
	}

	[DataModelObject]
	public class Model : UIStandaloneData
	{
		[DataBindable] public UIString Title;
		[DataBindable] public UIInt Count;
		[DataBindable] public UIFloat Amount;
		[DataBindable] public UIRange Health;
		[DataBindable] public UIEnum Kind;
		[DataBindable] public UIBool Flag;
		[DataBindable] public UIStreamableAssetDescriptor Image;
		[DataBindable] public PlayerModel Player;
		public int Clicks;

		protected override UIDataProfileSampleNames ProfileSampleNames => UIDataProfileSampleNameProvider<Model>.SampleNames;

		/// <summary>
		/// Counts clicks so a test can see the handler ran. NotAHandler takes an int instead of a
		/// UIEvent, and the helper tests expect it to be left out of the handler names.
		/// </summary>
		[DataEvent] public void OnClicked(UIEvent e) => Clicks++;
		[DataEvent] public void NotAHandler(int x) { }
		/// <summary>
		/// Joins the owner's name and the title. For a view made by View&lt;UILabel&gt; over a
		/// default model this gives "UILabel:hi".
		/// </summary>
		[DataMethod] public string Describe(UIComponent owner) => owner.name + ":" + Title.Value;

		/// <summary>
		/// Builds a connected model with the values the tests assert against: the title (default
		/// "hi"), Count 5, Amount 2.7, Health Range(3, 4), Kind B and the player name "Ann".
		/// </summary>
		public static Model Make(string title = "hi")
		{
			Model m = new Model();
			m.Connect();
			// The nested player is connected on its own, after the outer model.
			m.Player.Connect();
			m.Title.Value = title;
			m.Count.Value = 5;
			m.Amount.Value = 2.7f;
			m.Health.Value = new Range(3, 4);
			m.Kind.Value = Tests.Kind.B;
			m.Player.Name.Value = "Ann";
			return m;
		}
	}

	/// <summary>
	/// Marked as a model but not derived from UIData; the helper tests expect it to be left out of
	/// the model type names.
	/// </summary>
	[DataModelObject]
	public class NotData
	{
	}

	public class Box : UIComponent
	{
	}

	/// <summary>
	/// Converter-style methods on a plain component. Each takes the owning component and the data,
	/// and casts the data to Model.
	/// </summary>
	public class Formatter : MonoBehaviour
	{
		public string Format(UIComponent owner, UIData data) => "f:" + ((Model)data).Title.Value;
		public int Number(UIComponent owner, UIData data) => ((Model)data).Count.Value;
	}

	public abstract class BindingTestHost : UITestHost
	{
		protected readonly Model mModel = Model.Make();

		/// <summary>
		/// Names the view after its type. A UILabel gets a TextMeshProUGUI child set into its
		/// private m_TextField, and a UITexture gets a RawImage. Activation comes only after Bind
		/// has applied the context, path and bindings.
		/// </summary>
		protected static T View<T>(Component parent, UIDataBindingData.ContextType context, string path, params UIComponentBindingDef[] bindings) where T : UIComponent
		{
			T view = Create<T>(typeof(T).Name, parent, false);
			if (view is UILabel)
			{
				Host.SetField(view, "m_TextField", Create<TextMeshProUGUI>("Text", view));
			}
			if (view is UITexture)
			{
				view.gameObject.AddComponent<RawImage>();
			}
			Bind(view, context, path, "", bindings);
			view.gameObject.SetActive(true);
			return view;
		}

		protected static UILabel Label(params UIComponentBindingDef[] bindings)
		{
			return View<UILabel>(null, UIDataBindingData.ContextType.Inherited, "", bindings);
		}

		/// <summary>
		/// Starts from a property binding to Text with the optional converter, then changes it to
		/// the given binding type and sets the handler and method names.
		/// </summary>
		protected static UIComponentBindingDef Def(UIDataBinding.BindingType type, string handler, string method = null, string converter = null)
		{
			UIComponentBindingDef def = Property(null, "Text", converter);
			def.Type = type;
			def.FunctionHandlerName = handler;
			def.MethodName = method;
			return def;
		}

		/// <summary>
		/// The model is made the binder's root before the frame runs, so that frame's update
		/// already sees it.
		/// </summary>
		protected void Run()
		{
			mBinder.DataRoot = mModel;
			Host.RunFrame();
		}
	}
}
