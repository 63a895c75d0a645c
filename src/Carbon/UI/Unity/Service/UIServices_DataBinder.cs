/*
 * Declares parameterless callbacks for data provider changes and for after a data binder updates.
 */
namespace Carbon.UI.Unity {

    public delegate void DataProviderUpdateDelegate();
    public delegate void DataBinderPostUpdate();
}
