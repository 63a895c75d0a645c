/*
 * Sets a view property from the result of a handler method on some component, instead of from a
 * model property. Initialize resolves "component/method" from FunctionHandlerName via
 * FindFunctionHandler and binds it to that component as a Func taking the owner and the data.
 * Process calls the function and passes the result to the property setter inherited from
 * PropertyWrapper. In the three-type variant, the result first passes through a converter method
 * on UIDataBinder.Instance. IsValid(Type) reports whether Initialize managed to bind.
 */
namespace Carbon.UI.Unity
{
  using System;
  using System.Reflection;
  using Carbon.Core;
  using UnityEngine;

  /// <summary>
  /// Function call wrapper.  Samples a funciton upon data binding Process()
  /// </summary>
  internal class FunctionWrapper<TOwnerType, TPropertyType> : PropertyWrapper<TOwnerType, TPropertyType> where TOwnerType : UIComponent
  {
    #region Attributes
    protected Func<UIComponent, UIData, TPropertyType> mFunction;
    protected string mMethodName;
    #endregion

    #region UIModelAccessor<TOwnerType, TPropertyType> Members
    public override void Initialize(UIDataBinding binding)
    {
      base.Initialize(binding);

      Component handler;
      if (FindFunctionHandler(binding.Owner, binding.FunctionHandlerName, out handler, out mMethodName))
      {
        // Any failure to bind, such as no matching method or a wrong signature, leaves mFunction
        // null. Process then does nothing and IsValid(Type) returns false.
        try
        {
          mFunction =
            (Func<UIComponent, UIData, TPropertyType>)
              Delegate.CreateDelegate(
                ReflectionTypeHelpers.GetType<Func<UIComponent, UIData, TPropertyType>>.kType, handler,
                mMethodName);
        }
        catch (Exception)
        {
				  mFunction = null;
        }
      }
    }

    public override void Process(UIData data)
    {
      if (mFunction != null)
      {
        // Unlike PropertyWrapper.Process there is no revision check. The function runs and the
        // setter fires on every Process, even with null data.
        mPropertySetter(mFunction(mBinding.Owner, data));
      }
    }

    /// <summary>
    /// Process is valid if our method was bound and the Initialize function above cleared it.
    /// </summary>
    /// <param name="propertyType"></param>
    /// <returns></returns>
    public override bool IsValid(Type propertyType)
    {
      // The property type is ignored; validity depends only on whether Initialize bound the
      // handler.
      return mFunction != null;
    }

    public override bool IsValid(MethodInfo methodInfo)
    {
      return true;
    }
    #endregion

  }

  /// <summary>
  /// Function call wrapper.  Samples a funciton upon data binding Process()
  /// </summary>
  internal class FunctionWrapper<TOwnerType, TViewPropertyType, TModelPropertyType> : PropertyWrapper<TOwnerType, TViewPropertyType> where TOwnerType : UIComponent
  {
    #region Attributes
    protected Func<UIComponent, UIData, TModelPropertyType> mFunction;
    protected Func<TModelPropertyType, TViewPropertyType> mConverter;
    #endregion

    #region UIModelAccessor<TOwnerType, TPropertyType> Members
    public override void Initialize(UIDataBinding binding)
    {
      base.Initialize(binding);

      Component handler;
      String methodName;
      if (FindFunctionHandler(binding.Owner, binding.FunctionHandlerName, out handler, out methodName))
      {
        try
        {
          mFunction =
            (Func<UIComponent, UIData, TModelPropertyType>)
              Delegate.CreateDelegate(
                ReflectionTypeHelpers.GetType<Func<UIComponent, UIData, TModelPropertyType>>.kType, handler,
                methodName);
        }
        catch (Exception)
        {
          mFunction = null;
        }
      }

      // "None" and an empty name both mean no converter.
      if (!string.IsNullOrEmpty(mBinding.DataConverterName) && mBinding.DataConverterName != "None")
      {
        try
        {
          // The converter is an instance method on UIDataBinder.Instance named by
          // DataConverterName, mapping the handler's return type to the view type. Only
          // ArgumentException, which CreateDelegate raises for a missing name or a signature
          // mismatch, is caught here.
          mConverter = (Func<TModelPropertyType, TViewPropertyType>)Delegate.CreateDelegate(ReflectionTypeHelpers.GetType<Func<TModelPropertyType, TViewPropertyType>>.kType, UIDataBinder.Instance, mBinding.DataConverterName);
        }
        catch (ArgumentException)
        {
          mConverter = null;
        }
      }


    }

    public override void Process(UIData data)
    {
      if (mFunction != null)
      {
        // Two steps: the handler yields a value of the model type, which is then converted to the
        // view type before the setter gets it.
        TModelPropertyType result = mFunction(mBinding.Owner, data);
        mPropertySetter(mConverter(result));
      }
    }
    
    /// <summary>
    /// Process is valid if our method was bound and the Initialize function above cleared it.
    /// </summary>
    /// <param name="propertyType"></param>
    /// <returns></returns>
    public override bool IsValid(Type propertyType)
    {
	    // Both delegates must be bound for this variant to count as valid.
	    return mConverter != null && mFunction != null;
    }

    #endregion

  }
}
