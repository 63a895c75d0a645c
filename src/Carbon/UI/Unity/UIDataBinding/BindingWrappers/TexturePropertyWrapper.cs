namespace Carbon.UI.Unity
{
  using System;
  using Carbon.Attributes;
  using Carbon.Core;

  /// <summary>
  /// Specialized property wrapper that supports loading an Asset Descriptor and having the wrapper load and unload the texture requested.
  /// </summary>
  internal class TexturePropertyWrapper<TOwnerType, TViewPropertyType, TModelPropertyType> : PropertyWrapper<TOwnerType, TViewPropertyType> where TOwnerType : UIComponent
  {
    #region Variables
    protected static readonly Type kModelPropertyType = typeof(TModelPropertyType);
    private StreamableAssetDescriptor mTextureAssetDescriptor;
    #endregion

    #region Binding Wrapper Methods

    /// <summary>
    /// Initializes the binding.
    /// </summary>
    /// <param name="binding">Binding.</param>
    public override void Initialize(UIDataBinding binding)
    {
      base.Initialize(binding);
    }

    /// <summary>
    /// On process we check to see if we've got a new asset to load, if so, we attempt to load the asset, and then
    /// set the property or send in the error texture if we can't load the new asset for whatever reason
    /// When the bound data is gone, the loaded texture is unloaded and taken off the view.
    /// </summary>
    public override void Process(UIData data)
    {
      // Continues on a data change. It also continues when the property or its data has gone while
      // a texture is still loaded, so that texture is released and the view cleared.
      if (!CheckDataChanged(data) && ((mModelProperty != null && mModelProperty.Data != null) || !mTextureAssetDescriptor.IsValid()))
        return;

      // Releasing the old descriptor before loading the new one keeps the per-descriptor count
      // balanced. Each LoadAsset adds one and each UnloadAsset takes one away.
      if (mTextureAssetDescriptor.IsValid())
        UIService.Instance.UnloadAsset<UnityEngine.Texture>(mTextureAssetDescriptor);

      UnityEngine.Texture texture = null;

      mTextureAssetDescriptor = GetTextureAssetDescriptor();
      if (mTextureAssetDescriptor.IsValid())
        texture = UIService.Instance.LoadAsset<UnityEngine.Texture>(mTextureAssetDescriptor);
      
      // Texture stays null when the descriptor is invalid, which clears the view property.
      mPropertySetter((TViewPropertyType)(object)texture);
    }

    /// <summary>
    /// Little helper to get the asset descriptor out of the Data Ref.
    /// </summary>
    /// <returns></returns>
    private StreamableAssetDescriptor GetTextureAssetDescriptor()
    {
      // We should really REQUIRE UIStreamableAssetDescriptors now, but there's no reason to error if it's a UIValue of STreamableAssetDescriptor.
      if( (mModelProperty == null) || mModelProperty.Data == null || !(mModelProperty.Data is UIStreamableAssetDescriptor))
        return StreamableAssetDescriptor.kNoAsset;

      // Only UIStreamableAssetDescriptor data yields a descriptor; any other data type gives
      // kNoAsset.
      return ((UIStreamableAssetDescriptor) mModelProperty.Data).Value;
    }

    /// <summary>
    /// We only work if the model type is exactly a asset descriptor for an asset.
    /// </summary>
    /// <param name="propertyType"></param>
    /// <returns></returns>
    public override bool IsValid(Type propertyType)
    {
      // Exact type equality is required; subclasses of the model type are rejected.
      return (propertyType != null) && (propertyType == kModelPropertyType );
    }
    #endregion
  }
}
