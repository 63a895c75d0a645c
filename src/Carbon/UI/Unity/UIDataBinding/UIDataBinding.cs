/*
 * Connects one view property of a UIComponent to a model property described by a
 * UIComponentBindingDef, by building a generic BindingWrapper that does the actual transfer. Setup
 * records the owner and the model data type. Only when either type differs from the previous call
 * does SetupDataBinding reflect on the owner's view property, pick a wrapper generic definition by
 * binding type and converter name, close it over the relevant types and instantiate it. Process,
 * FireEvent and IsValid then delegate to that wrapper, and Reset drops the cached types so the
 * next Setup rebuilds it.
 */
using Carbon.Attributes;
using Carbon.Core;
using Carbon.Core.IO;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Debug = UnityEngine.Debug;

// ReSharper disable PossibleNullReferenceException

namespace Carbon.UI.Unity
{
	public class UIDataBinding
	{
		public enum BindingType
		{
			Property,
			Function,
			Value,
			Event,
			Method
		}

		/// <summary>
		/// A converter with this name is handled the same as no converter, which selects the
		/// non-converting wrapper.
		/// </summary>
		private const string kInvalidDataConverter = "None";
		/// <summary>
		/// Name of a public static field which, when a model type declares it, supplies the Type
		/// that replaces the model type for wrapper selection and validation.
		/// </summary>
		private const string kTypeFieldName     = "kType";
		private const string kTextureConverterName = "ConvertToTexture";

		private static readonly Type kDirectWrapperType             = typeof(PropertyWrapper<,>);
		private static readonly Type kConvertingWrapperType         = typeof(PropertyWrapper<,,>);
		private static readonly Type kTextureConvertingWrapperType  = typeof(TexturePropertyWrapper<,,>);
		private static readonly Type kFunctionWrapperType           = typeof(FunctionWrapper<,>);
		private static readonly Type kConvertingFunctionWrapperType = typeof(FunctionWrapper<,,>);
		private static readonly Type kMethodWrapperType             = typeof(MethodWrapper<,,>);
		private static readonly Type kEventWrapperType              = typeof(EventWrapper<,>);

		/// <summary>
		/// Holds every binding setting. The property setters write into this object, so anything
		/// else holding the same definition sees those changes.
		/// </summary>
		private readonly UIComponentBindingDef mDef;

		private Type           mOwnerType;
		private Type           mDataType;
		private BindingWrapper mWrapper;

		public UIComponent      Owner           { get; private set; }
		
		public UIComponentBindingDef Definition => mDef;

		public BindingType Type
		{
			get { return mDef.Type; }

			set { mDef.Type = value; }
		}

		public Name ModelProperty => mDef.ModelProperty;

		public string ModelPropertyName
		{
			get { return mDef.ModelPropertyName; }
			set { mDef.ModelPropertyName = value; }
		}

		public string ViewPropertyName
		{
			get { return mDef.ViewPropertyName; }
			set { mDef.ViewPropertyName = value; }
		}

		public string DataConverterName
		{
			get { return mDef.DataConverterName; }
			set { mDef.DataConverterName = value; }
		}

		public string FunctionHandlerName
		{
			get { return mDef.FunctionHandlerName; }
			set { mDef.FunctionHandlerName = value; }
		}

		public string MethodName
		{
			get { return mDef.MethodName; }
			set { mDef.MethodName = value; }
		}

		public List<string> MethodParameters
		{
			get { return mDef.MethodParameters; }
			set { mDef.MethodParameters = value; }
		}

		public UIEvent.EventType ActionEventType
		{
			get { return mDef.ActionEventType; }
			set { mDef.ActionEventType = value; }
		}

		public UIDataBinding(UIComponentBindingDef def)
		{
			// A null definition falls back to the shared empty instance while playing, and to a
			// fresh definition otherwise.
			mDef = def != null ? def : Application.isPlaying ? UIComponentBindingDef.sEmpty : new UIComponentBindingDef();
		}

		/// <summary>
		/// Copies every setting into a new definition, including its own copy of the parameter
		/// list. The wrapper and cached types are not copied, so Setup must run before Process.
		/// </summary>
		public UIDataBinding(UIDataBinding other)
		{
		    Owner = other.Owner;
			mDef  = new UIComponentBindingDef();

			mDef.Type                = other.Type;
			mDef.ModelPropertyName   = other.ModelPropertyName;
			mDef.ViewPropertyName    = other.ViewPropertyName;
			mDef.DataConverterName   = other.DataConverterName;
			mDef.FunctionHandlerName = other.FunctionHandlerName;
			mDef.MethodName          = other.MethodName;
			mDef.MethodParameters    = other.MethodParameters != null ? new List<string>(other.MethodParameters) : null;
			mDef.ActionEventType     = other.ActionEventType;
		}

		public bool Setup(UIComponent owner, Type dataType)
		{
			Owner = owner;

			Type ownerType = owner != null ? owner.GetType() : null;

			// Rebuilds only when a type changed, so repeated Setup calls with the same pair just
			// report whether a wrapper exists. Owner is replaced on every call either way.
			if ((mOwnerType != ownerType) || (mDataType != dataType))
			{
				mOwnerType    = ownerType;
				mDataType     = dataType;
				Owner         = owner;
				return SetupDataBinding();
			}

			return mWrapper != null;
		}

		private bool SetupDataBinding()
		{
			// If either type is null, no wrapper is built and the previous mWrapper is left as it
			// was.
			if ((mDataType != null) && (mOwnerType != null))
			{
				// ViewPropertyName must name a public property of the owner type, because every
				// branch below reads viewProperty.PropertyType.
				PropertyInfo viewProperty = mOwnerType.GetProperty(mDef.ViewPropertyName);
				Type         wrapperType  = null;

				if (mDef.Type == BindingType.Property)
				{
					if (!string.IsNullOrEmpty(mDef.DataConverterName) && mDef.DataConverterName != kInvalidDataConverter)
					{
						// For a converting property binding, the wrapper is also closed over the
						// model property's type, or over its kType value when that type declares
						// one.
						Type modelDataType = UIData.GetPropertyType(mDataType, mDef.ModelProperty.ToString());

						FieldInfo typeField = modelDataType.GetField(kTypeFieldName, BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);

						if (typeField != null)
						{
							modelDataType = typeField.GetValue(null) as Type;
						}

						// The texture converter gets its own wrapper type; every other converter
						// name uses the general converting wrapper.
						if (mDef.DataConverterName == kTextureConverterName)
						{
							wrapperType = BindingWrapper.CreateWrapperType(kTextureConvertingWrapperType, mOwnerType, viewProperty.PropertyType, modelDataType);
						}
						else
						{
							wrapperType = BindingWrapper.CreateWrapperType(kConvertingWrapperType, mOwnerType, viewProperty.PropertyType, modelDataType);
						}
					}
					else
					{
						wrapperType = BindingWrapper.CreateWrapperType(kDirectWrapperType, mOwnerType, viewProperty.PropertyType);
					}
				}
				else if (mDef.Type == BindingType.Function)
				{
					if (!string.IsNullOrEmpty(mDef.DataConverterName) && mDef.DataConverterName != kInvalidDataConverter)
					{
						// Resolves the function handler on the owner. The first public instance
						// method whose name equals the wrapped name supplies the return type for
						// the converting function wrapper.
						if ((BindingWrapper.FindFunctionHandler(Owner, mDef.FunctionHandlerName, out Component handler, out string wrappedMethodName)))
						{
							MethodInfo[] methods = handler.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public);

							foreach (MethodInfo info in methods)
							{
								if (info.Name.Equals(wrappedMethodName))
								{
									wrapperType = kConvertingFunctionWrapperType.MakeGenericType(new[]
									{
										mOwnerType, viewProperty.PropertyType, info.ReturnType
									});
									break;
								}
							}
						}

						// Outside play mode a missing handler falls back to the plain function
						// wrapper. At runtime a missing handler or method leaves wrapperType null,
						// so setup fails.
						if (!Application.isPlaying && handler == null)
						{
							wrapperType = BindingWrapper.CreateWrapperType(kFunctionWrapperType, mOwnerType, viewProperty.PropertyType);
						}
					}
					else
					{
						wrapperType = BindingWrapper.CreateWrapperType(kFunctionWrapperType, mOwnerType, viewProperty.PropertyType);
					}
				}
				else if (mDef.Type == BindingType.Method)
				{
					// Method bindings are closed over the model data type itself rather than over
					// a property type.
					wrapperType = BindingWrapper.CreateWrapperType(kMethodWrapperType, mOwnerType, mDataType, viewProperty.PropertyType);
				}
				else if (mDef.Type == BindingType.Event)
				{
					wrapperType = BindingWrapper.CreateWrapperType(kEventWrapperType, mOwnerType, viewProperty.PropertyType);
				}

				// Value bindings have no branch above. They, and any branch that found no type,
				// leave mWrapper null, so setup reports false.
				mWrapper = wrapperType != null ? (BindingWrapper) Activator.CreateInstance(wrapperType) : null;
				mWrapper?.Initialize(this);
			}

			return mWrapper != null;
		}

		public void Reset()
		{
			mOwnerType = null;
			mDataType  = null;
			mWrapper   = null;
		}

		/// <summary>
		/// Requires a successful Setup first, since the wrapper is used here without a null test.
		/// </summary>
		public void Process(UIData data)
		{
			mWrapper.Process(data);
		}

		public void FireEvent(UIEvent uiEvent)
		{
			if (mWrapper != null)
			{
				mWrapper.FireEvent(uiEvent);
			}
		}

		/// <summary>
		/// Event bindings are valid only when there is no model property type. For other bindings
		/// the type is checked as given, and if that fails it is checked again with its kType
		/// substitute.
		/// </summary>
		public bool IsValid(Type modelPropertyType)
		{
			if (Type == BindingType.Event)
			{
				return modelPropertyType == null;
			}

			if (mWrapper.IsValid(modelPropertyType))
			{
				return true;
			}

			FieldInfo typeField = modelPropertyType.GetField(kTypeFieldName, BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);

			if (typeField != null)
			{
				modelPropertyType = typeField.GetValue(null) as Type;
			}

			return mWrapper.IsValid(modelPropertyType);
		}

		public bool IsValid(MethodInfo modelMethod)
		{
			return mWrapper.IsValid(modelMethod);
		}

		public override string ToString()
		{
			return $"[{mDef.ViewPropertyName}] : [{mDef.ModelPropertyName}]";
		}
	}
}
