/*
 * Defines the indexed item list that UI views read through, with a change event, plus a generic
 * variant that is refilled from a typed collection.
 */
namespace Carbon.UI.Unity {
    using Carbon.Core.Collections;

    public interface IUIDataProvider {
        event DataProviderUpdateDelegate OnChange;

        int Count    { get; }
        int Capacity { get; }

        UIData GetItemAtIndex(int i);
        int GetIndexOfItem(UIData item);
        int GetIndexOfValue(UIData valueHolder);
    }

    public interface IUIDataProvider<TSourceValue> : IUIDataProvider {
        void Refresh(Collection<TSourceValue> source);
    }
}
