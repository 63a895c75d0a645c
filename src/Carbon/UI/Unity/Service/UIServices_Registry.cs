/*
 * Declares contracts shared across the UI layer: binding definitions with a path, type and
 * comments, registrars told about components of one type, localizable text components with font
 * handling, resize callbacks, text holders and scrollable lists. It also declares the callback
 * type used to show or hide a subtitle by localization ID.
 */
namespace Carbon.UI.Unity {
    using UnityEngine.UI;

    public interface IUIDataBindingDefinition {
        string           DataPath { get; set; }
        string           DataType { get; set; }
        string           Comments { get; set; }
        System.Type      BindType { get; set; }
    }

    public interface IUIDataBinding {
        IUIDataBindingDefinition         Definition { get; }
    }

    /// <summary>
    /// UIService calls Register for every component already registered when a registrar is added,
    /// and for each one registered later; Unregister mirrors both cases.
    /// </summary>
    public interface IComponentRegistrar<TComponent> where TComponent : class {
        void Register  (TComponent component);
        void Unregister(TComponent component);
    }

    public interface ILocalizableComponent {
        string   LocID { get; set; }

        string   GetTextToLocalize();
        void     SetLocalizedText(string localizedText);

        UnityEngine.GameObject ReferenceObject { get; }
        TMPro.TMP_FontAsset DefaultFont { get; }
        void SetFontAsset(TMPro.TMP_FontAsset fontAsset);
        bool IsUsed { get; }
        void RefreshUILayout();
    }

    public interface IRectUpdate {
        System.Action OnResize { get; set; }
    }

    public interface ITextDisplayer {
        string Text { get; set; }
    }

    public interface IScrollable {
        float ItemCount { get; }
        float ItemsPerScroll { get; }
        float ItemsPerPage { get; }
        float Scroll(float value);
        bool ScrollActive { get; }
    }

    public delegate void UITriggerSubtitle(string locID, bool show);
}
