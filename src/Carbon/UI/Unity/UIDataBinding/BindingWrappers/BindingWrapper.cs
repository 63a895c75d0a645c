/*
 * Base of the wrappers that connect one model value or method to one member of a view component,
 * plus static helpers they share. A concrete wrapper gets Initialize with its binding first, then
 * Process with each model data, and FireEvent when the view raises an event. The two IsValid
 * overloads let a caller test whether a model property type or a method fits the wrapper.
 * FindFunctionHandler resolves "component/method" handler names, GetModelValue and
 * GetModelValueAsString read a data reference, and CreateWrapperType closes an open generic
 * wrapper type over concrete types.
 */
namespace Carbon.UI.Unity
{
  using System;
  using System.Reflection;
  using Carbon.Core;
  using Carbon.Core.Collections;
  using UnityEngine;

  //  All concrete wrapper implementations, yeah...wrapperizm.
  //  They look up the implementation of the wrapper depending on the Type provided when CreatePropertyBinding in the UIDataBinder is called
  //.  Sorting out the Reflection late binding yay. 
  internal abstract class BindingWrapper
  {
    /// <summary>
    /// Reused argument arrays for CreateWrapperType, so building a wrapper type allocates no new
    /// Type array. Each call clears its slots afterwards so the statics keep no type alive.
    /// </summary>
    protected static readonly Type[] sGenericTypeTwoParamsScratchpad = new Type[2];
    protected static readonly Type[] sGenericTypeThreeParamsScratchpad = new Type[3];
    protected static readonly char[] kFunctionBindingSeparator = {'/'};

    #region Methods
    public abstract void Initialize(UIDataBinding binding);
    public abstract void Process(UIData data);
    public abstract void FireEvent(UIEvent uiEvent);
    public abstract bool IsValid(Type propertyType);
    public abstract bool IsValid(MethodInfo methodInfo);

    #region Static Helpers
    public static bool FindFunctionHandler(Component owner, string functionHandlerName, out Component component, out string functionName)
    {
      component = null;
      functionName = string.Empty;
      if (string.IsNullOrEmpty(functionHandlerName))
        return false;

      // Splits at the first '/' only, so "Panel/GetText" gives component path "Panel" and method
      // "GetText", and "Panel/Sub/GetText" gives "Panel" and "Sub/GetText". A name without '/'
      // yields one entry, leaves component null and returns false.
      var split = functionHandlerName.Split(kFunctionBindingSeparator, 2, StringSplitOptions.RemoveEmptyEntries);

      if (split.Length == 2)
      {
        component = owner.transform.FindComponent(split[0]);
        functionName = split[1];
      }

      return component != null;
    }

    public static TType GetModelValue<TType>(UIDataRef property)
    {
      TType value = default(TType);

      if (property != null)
      {
        if (property.Data is UIValue<TType>)
        {
          value = ((UIValue<TType>) property.Data).Value;
        }
        else if (property.Data is UIEnum)
        {
          // The enum model's Value goes through Convert.ChangeType into TType, so the view type
          // need not match the type the enum stores.
          value = (TType) Convert.ChangeType(((UIEnum)property.Data).Value, ReflectionTypeHelpers.GetType<TType>.kType);
        }
        else if (property.Data != null)
        {
          //  If you hit this condition, you didn't actually supply the right type of binding
          try
          {
            // Data is not a UIValue<TType> here, so this only succeeds when the data object itself
            // is a TType, as when TType is UIData. Otherwise the cast exception is swallowed and
            // default(TType) is returned.
            value = (TType)(object) property.Data;
          }
          catch (InvalidCastException) { }
        }
      }

      // A null reference or null data also ends here with default(TType), e.g. 0 for int or null
      // for a reference type.
      return value;
    }

    public static string GetModelValueAsString(UIDataRef property)
    {
      // Returns an empty string rather than null when the reference or its data is missing.
      if (property != null && property.Data != null)
	    return property.Data.GetValueAsString();

      return string.Empty;
    }
    
    public static Type CreateWrapperType( Type wrapperType, Type ownerType, Type viewType)
    {
      sGenericTypeTwoParamsScratchpad[0] = ownerType;
      sGenericTypeTwoParamsScratchpad[1] = viewType;

      // For example, PropertyWrapper<,> with an owner and a view type gives PropertyWrapper<Owner,
      // View>. ReflectionTypeHelpers.GetGenericType does the actual resolution.
      var type = ReflectionTypeHelpers.GetGenericType(wrapperType, sGenericTypeTwoParamsScratchpad);

      sGenericTypeTwoParamsScratchpad[0] = (sGenericTypeTwoParamsScratchpad[1] = null);
      return type;
    }

    /// <summary>
    /// Three-argument form for wrappers that also carry a model type, such as the converter and
    /// function variants with three type parameters.
    /// </summary>
    public static Type CreateWrapperType(Type wrapperType, Type ownerType, Type viewType, Type modelType)
    {
      sGenericTypeThreeParamsScratchpad[0] = ownerType;
      sGenericTypeThreeParamsScratchpad[1] = viewType;
      sGenericTypeThreeParamsScratchpad[2] = modelType;

      var type = ReflectionTypeHelpers.GetGenericType(wrapperType, sGenericTypeThreeParamsScratchpad);

      sGenericTypeThreeParamsScratchpad[0] = sGenericTypeThreeParamsScratchpad[1] = sGenericTypeThreeParamsScratchpad[2] = null;
      return type;
    }
    #endregion
    #endregion
  }

  /// <summary>
  /// Adds kOwnerType, the view component type, computed once per closed generic type so wrappers
  /// can reflect on the owner's properties.
  /// </summary>
  internal abstract class BindingWrapper<TOwnerType> : BindingWrapper where TOwnerType : UIComponent
  {
    protected static readonly Type kOwnerType = typeof(TOwnerType);
  }
}
