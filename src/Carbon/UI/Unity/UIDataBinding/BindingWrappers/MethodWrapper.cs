/*
 * Sets a view property from a public instance method on the bound model data. When the data object
 * changes, Process binds mMethod to the method named by MethodName on it. On every Process it then
 * calls the method with the owner and pushes the result through the inherited setter.
 */
namespace Carbon.UI.Unity
{
  using System;
  using Carbon.Core;

  internal class MethodWrapper<TOwner, TUIData, TProperty> : PropertyWrapper<TOwner, TProperty>
      where TOwner : UIComponent
      where TUIData : UIData
  {
    #region Attributes
    protected Func<UIComponent, TProperty> mMethod;

    protected UIData mData;
    #endregion
    #region Operations
    protected void CreateFunctionWrapper(UIData uiData, string methodName)
    {
      mMethod = null;
      // The lookup by name skips data types lacking the method. Null data or no match leaves
      // mMethod null, so InvokeFunction yields default(TProperty).
      if ((uiData != null) && uiData.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance) != null)
        mMethod = (Func<UIComponent, TProperty>)Delegate.CreateDelegate(ReflectionTypeHelpers.GetType<Func<UIComponent, TProperty>>.kType, uiData, methodName);
    }

    protected TProperty InvokeFunction()
    {
      return mMethod == null ? default(TProperty) : mMethod(mBinding.Owner);
    }
    #endregion

    #region UIModelAccessor<TOwner, TPropertyType> Members
    public override void Initialize(UIDataBinding binding)
    {
      base.Initialize(binding);
      mMethod = null;
      mData = null;
    }

    public override void Process(UIData data)
    {
      if (mData != data)
      {
        mData = data;
        CreateFunctionWrapper(mData, mBinding.MethodName);
      }

      mPropertySetter(InvokeFunction());
    }

    public override bool IsValid(System.Reflection.MethodInfo methodInfo)
    {
      if (methodInfo == null)
        return false;
      
      // Both checks are exact. A method declared on a base class of TUIData, or one returning a
      // subtype of TProperty, is rejected.
      return typeof(TUIData) == methodInfo.DeclaringType && typeof(TProperty) == methodInfo.ReturnType;
    }
    #endregion
  }
}
