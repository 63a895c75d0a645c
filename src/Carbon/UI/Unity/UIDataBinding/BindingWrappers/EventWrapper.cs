/*
 * Routes a view event to a method on the bound model data. Initialize keeps the binding, and
 * Process binds an EventHandler delegate to the method named by ModelPropertyName on the current
 * data object. FireEvent calls that delegate with the UIEvent, and does nothing until one is
 * bound.
 */
using System;
using System.Reflection;
using Carbon.Core;

namespace Carbon.UI.Unity
{
  /// <summary>
  /// Binding Wrapper for UIEvent.  
  /// </summary>
  /// <typeparam name="TOwnerType">The View Prefab type</typeparam>
  /// <typeparam name="TPropertyType">Typeof(UIEvent)</typeparam>
  internal class EventWrapper<TOwnerType, TPropertyType> : BindingWrapper<TOwnerType> 
    where TOwnerType : UIComponent
  {
    protected UIData mModelData;
    protected UIComponent.EventHandler mEventHandler;
    protected UIDataBinding mBinding;

    public override void Initialize(UIDataBinding binding)
    {
      mBinding = binding;
    }

    public override void Process(UIData data)
    {
      // The delegate is rebuilt only when a different non-null data object arrives. Null data
      // keeps the previous handler, so events still reach the last model.
      if (mModelData != data && data != null)
      {
        mModelData = data;
        mEventHandler = (UIComponent.EventHandler)Delegate.CreateDelegate(ReflectionTypeHelpers.GetType<UIComponent.EventHandler>.kType, mModelData, mBinding.ModelPropertyName);
      }
    }

    public override void FireEvent(UIEvent uiEvent)
    {
      if (mEventHandler != null)
      {
        mEventHandler(uiEvent);
      }
    }

    public override bool IsValid(Type propertyType)
    {
      return true;
    }

    public override bool IsValid(MethodInfo methodInfo)
    {
      if (methodInfo == null)
        return false;

      var procParams = methodInfo.GetParameters();

      if ((procParams == null) || (procParams.Length < 1))
        return false;

      // Accepts a method whose first parameter can take a UIEvent, being either the exact type or
      // a base class of it. Any further parameters are not checked.
      return ReflectionTypeHelpers.GetType<UIEvent>.kType == procParams[0].ParameterType ||
             ReflectionTypeHelpers.GetType<UIEvent>.kType.IsSubclassOf(procParams[0].ParameterType);
    }
  }
}
