namespace Carbon.UI.Unity
{
  using System;
  using System.Reflection;
  using Carbon.Core;
  using Carbon.Core.Collections;

  /// <summary>
  /// A Property Wrapper, this the wrapper well...what it wraps...well it wraps our 
  /// models property with the target property and lets you easily set the target and 
  /// known how to sample the value of the model property.
  /// e.g. PropertyWrapper[TOwnerType (View Type), TPropertyType (Target type)
  /// </summary>
  internal class PropertyWrapper<TOwnerType, TPropertyType> : BindingWrapper<TOwnerType> where TOwnerType : UIComponent
  {
    #region Variables
    protected UIDataBinding mBinding;
    protected UIData mModelData;
    protected UIDataRef mModelProperty;
    protected int mModelPropertyRevision;
    protected Action<TPropertyType> mPropertySetter;

    protected static readonly Type kPropertyType = typeof (TPropertyType);
    protected static readonly Type kEnumType = typeof(Enum);
    #endregion

    #region BindingWrapper Members
    /// <summary>
    /// Initializes the binding.
    /// </summary>
    /// <param name="binding">Binding.</param>
    public override void Initialize(UIDataBinding binding)
    {
      mBinding = binding;
      PropertyInfo propertyInfo = kOwnerType.GetProperty(mBinding.ViewPropertyName);
      // Binding the setter once to the owner lets Process assign the value without per-call
      // reflection. Passing true to GetSetMethod also picks up a non-public setter.
      mPropertySetter = (Action<TPropertyType>)Delegate.CreateDelegate(ReflectionTypeHelpers.GetType<Action<TPropertyType>>.kType, mBinding.Owner, propertyInfo.GetSetMethod(true));
    }
     
    /// <summary>
    /// Returns true only when the bound model property holds data whose DataRevision differs from
    /// the last one pushed. A revision of -1 means nothing has been pushed yet.
    /// </summary>
    protected bool CheckDataChanged(UIData data)
    {
      // Null data clears the cached property and revision, so the next non-null data is treated as
      // new.
      if (data == null)
      {
        mModelData = null;
        mModelProperty = null;
        mModelPropertyRevision = -1;
        return false;
      }
      else if ((mModelData != data) || mModelProperty == null)
      {
        mModelData = data;
        // The property is looked up again only when the data object changes or nothing is cached.
        // The revision resets only if the lookup returns a different ref, so a new data object
        // that resolves to the same ref does not push again until its revision moves.
        UIDataRef property = mModelData.Self.GetProperty(mBinding.ModelProperty);
        if (mModelProperty != property)
        {
          mModelPropertyRevision = -1;
          mModelProperty = property;
        }
      }

      if ((mModelProperty == null) || (mModelProperty.Data == null))
        return false;

      // The same revision means the view already shows this value.
      if (mModelProperty.Data.DataRevision == mModelPropertyRevision)
        return false;

      mModelPropertyRevision = mModelProperty.Data.DataRevision;
      return true;
    }

    /// <summary>
    /// Any implementation will have to always be able to handle null data
    /// </summary>
    public override void Process(UIData data)
    {
      if (!CheckDataChanged(data))
        return;

      // Relies on Initialize having bound mPropertySetter first.
      mPropertySetter(GetModelValue<TPropertyType>(mModelProperty));
    }

    public override void FireEvent(UIEvent uiEvent)
    {
    }

    public override bool IsValid(Type propertyType)
    {
      // Three cases are accepted. The first is any type assignable to the view type. The second is
      // a model declared as System.Enum when the view type is a concrete enum. The third is any
      // UIData subclass when the view type is UIData itself.
      return ((kPropertyType.IsAssignableFrom(propertyType)) ||
	      (kPropertyType.IsEnum && (propertyType == kEnumType)) ||
              ((kPropertyType == ReflectionTypeHelpers.GetType<UIData>.kType) && (propertyType.IsSubclassOf(ReflectionTypeHelpers.GetType<UIData>.kType))));
    }

    public override bool IsValid(MethodInfo methodInfo)
    {
      // Method bindings are accepted without any check.
      return true;
    }
    #endregion
  }

  #region Property Wrapper With Convertor
  /// <summary>
  /// Property Wrapper with a converter function
  /// </summary>
  internal class PropertyWrapper<TOwnerType, TViewPropertyType, TModelPropertyType> : PropertyWrapper<TOwnerType, TViewPropertyType> where TOwnerType : UIComponent
  {
    #region Variables
    protected static readonly Type kModelPropertyType = typeof (TModelPropertyType);
    protected bool mIsToString;
    #endregion

    #region Properties
    protected Func<TModelPropertyType, TViewPropertyType> mConverter;
    protected ParameterInfo[] mConverterParams;
    protected static readonly Collection<string> sStringConverters = new Collection<string>(
                                                                                           new[]
                                                                                           {
                                                                                             "EnumToString",
                                                                                             "FloatToString",
                                                                                             "IntToString",
                                                                                             "RangeToString",
                                                                                             "AsString"
                                                                                           });
    #endregion
    #region Binding Wrapper Methods
    /// <summary>
    /// Initializes the binding.
    /// </summary>
    /// <param name="binding">Binding.</param>
    public override void Initialize(UIDataBinding binding)
    {
      base.Initialize(binding);

      if (!string.IsNullOrEmpty(mBinding.DataConverterName) && mBinding.DataConverterName != "None")
      {
        // Names in sStringConverters never become delegates. Process reads the model value as a
        // string instead, so mConverter stays null for them.
        mIsToString = sStringConverters.Contains(mBinding.DataConverterName);
        if (!mIsToString)
        {
          try
          {
            // Binds an instance method of UIDataBinder.Instance by name. If no method matches
            // Func<TModelPropertyType, TViewPropertyType>, ArgumentException is thrown and both
            // fields are left null.
            mConverter =
              (Func<TModelPropertyType, TViewPropertyType>)
                Delegate.CreateDelegate(ReflectionTypeHelpers.GetType<Func<TModelPropertyType, TViewPropertyType>>.kType,
                  UIDataBinder.Instance, mBinding.DataConverterName);
            mConverterParams = mConverter.Method.GetParameters();
          }
          catch (ArgumentException)
          {
            mConverter = null;
            mConverterParams = null;
          }
        }
      }
    }

    /// <summary>
    /// Any implementation will have to always be able to handle null data
    /// </summary>
    public override void Process(UIData data)
    {
      if (!CheckDataChanged(data))
        return;

      TViewPropertyType val;

      if (mIsToString)
      {
        // The cast through object only succeeds when TViewPropertyType is string or a type string
        // converts to by reference, such as object.
        val = (TViewPropertyType)(object)GetModelValueAsString(mModelProperty);
      }
      else
      {
        TModelPropertyType modelValue = GetModelValue<TModelPropertyType>(mModelProperty);
        val = mConverter(modelValue);
      }
      mPropertySetter(val);
    }

    /// <summary>
    /// Used to check what type of model we'll accept depending on the converter method, a property type is correct
    /// if there's no converter.  If there is a converter we've got to use it to see if there's a method match.
    /// </summary>
    /// <param name="propertyType"></param>
    /// <returns></returns>
    public override bool IsValid(Type propertyType)
    {
      bool isMethodValid = propertyType != null;
      if (isMethodValid)
      {
        if (mConverter != null && mConverterParams != null)
        {
          // With a converter, the model type must equal the converter's single parameter type
          // exactly; assignability does not count. Without one, only the string converters accept
          // any model type.
          isMethodValid = mConverterParams.Length == 1 && mConverterParams[0].ParameterType == propertyType;
        }
        else
          isMethodValid = mIsToString;
      }
      return isMethodValid;
    }
    #endregion
  }
  #endregion
}
