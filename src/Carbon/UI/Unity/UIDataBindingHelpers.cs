using Carbon.Attributes;
using Carbon.Core;
using Carbon.Core.Collections;
using Carbon.Core.IO;
using Carbon.Core.Unity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Debug = UnityEngine.Debug;
using File = Carbon.Core.IO.File;

namespace Carbon.UI.Unity
{
	/// <summary>
	/// Static helpers for reading, migrating and clearing component binding data, and for listing
	/// bindable names found by reflection.
	/// </summary>
	public static class UIDataBindingHelpers
	{
		private const int kExpectedMaxChildComponents = 16;

		/// <summary>
		/// Reused by InitializeSelfAndChildren so a list is not allocated on every call. It is
		/// cleared after each use.
		/// </summary>
		static readonly List<UIComponent>                               sComponentsScratchpad   = new List<UIComponent>(kExpectedMaxChildComponents);
		private static readonly Type                                    kUIDataObjectType       = typeof(UIData);
		/// <summary>
		/// Keyed by BindingCacheID. Entries are added only while the application is playing.
		/// </summary>
		static readonly Dictionary<string, UIComponentDataBinding>      sBindingDefinitionCache = new Dictionary<string, UIComponentDataBinding>();

		public static string GetBindingFilePath(string bindingID)
		{
			// Example: bindingID "Menu" gives "<streamingAssetsPath>/UI/Menu.txt".
			return PathCompat.Combine(Application.streamingAssetsPath, string.Format("UI/{0}.txt", bindingID));
		}

		public static string GetBindingFilePath(UIComponent component)
		{
			return GetBindingFilePath(component.BindingCacheID);
		}
		
		public static UIDataBindingData ReadBindingData(UIComponent component)
		{
			UIComponentDataBinding dataBinding;

			if (!sBindingDefinitionCache.TryGetValue(component.BindingCacheID, out dataBinding))
			{
				dataBinding = ParseDataBindingContent(component);

				// Outside play mode the result is not cached, so edits to a component's serialized
				// binding are seen on the next read.
				if (Application.isPlaying)
				{
					sBindingDefinitionCache[component.BindingCacheID] = dataBinding;
				}
			}

			// A new wrapper is built on every call, including cache hits. The cached definition
			// itself is the same object for every component with that BindingCacheID.
			return new UIDataBindingData(component, dataBinding);
		}

		/// <summary>
		/// Returns a copy when the serialized binding is present and valid, otherwise an empty
		/// binding. It never returns null.
		/// </summary>
		private static UIComponentDataBinding ParseDataBindingContent(UIComponent component)
		{
			// Already have a properly populated serialized data binding; return
			//  a copy of it
			if (component.SerializedBindingData != null && component.SerializedBindingData.IsValid())
			{
				return new UIComponentDataBinding(component.SerializedBindingData);
			}

			// No binding data at all; return an empty one
			return new UIComponentDataBinding();
		}


		public static void WriteBindingDataFromLegacyBindingDef(UIComponent component, Legacy.LegacyBindingDefinition bindingDef)
		{
			// Each call gets a new GUID, so migrating the same component twice produces different
			// IDs.
			component.SerializedBindingData = new UIComponentDataBinding(Guid.NewGuid().ToString(), bindingDef);
		}

		public static void DeleteBindingData(UIComponent component)
		{
			component.SerializedBindingData = null;
		}

		// For the given `uiComponent` the binding data file named after its `BindingCacheID` is looked
		//  up.  If found, its JSON data is parsed into a legacy binding definition which is then
		//  written to the component's serialized binding data.  Returns whether data was migrated
		public static bool MigrateDataBindingDataToSerialized(UIComponent uiComponent)
		{
			Legacy.LegacyBindingDefinition bindingData = null;
			bool                           migrated    = false;

			// Only IOException is caught and logged; other exceptions from opening or parsing
			// propagate. A missing file leaves bindingData null, and the method returns false.
			try
			{
				string bindingDataFilePath = GetBindingFilePath(uiComponent);

				if (File.Exists(bindingDataFilePath))
				{
					using (TextReader tr = File.OpenText(bindingDataFilePath, false))
					{
						bindingData = LitJson.JsonMapper.ToObject<Legacy.LegacyBindingDefinition>(tr);
					}
				}
			}
			catch (IOException e)
			{
				Log.Exception(Log.Channel.UI, e);
			}

			// Binding data was successfully parsed from file
			if (bindingData != null)
			{
				WriteBindingDataFromLegacyBindingDef(uiComponent, bindingData);
				Debug.Log("wrote data for gameObject: " + uiComponent.gameObject.name + " with binding id: " + uiComponent.BindingCacheID);
				migrated = true;
			}

			return migrated;
		}
		
		public static bool IsUIDataModelObject(Type type)
		{
			return kUIDataObjectType.IsAssignableFrom(type);
		}

		public static void GetDataBindablePropertyNames(Type type, out Collection<string> propertyNames)
		{
			// Fields are added before properties, and the result is not sorted.
			propertyNames = new Collection<string>(20);
		    
		    foreach (var field in ReflectionTypeHelpers.GetAttributeTaggedFields<DataBindableAttribute>(type, BindingFlags.Instance | BindingFlags.Public))
		    {
                propertyNames.Add(field.Name);    
		    }

		    foreach (var property in ReflectionTypeHelpers.GetAttributeTaggedProperties<DataBindableAttribute>(type, BindingFlags.Instance | BindingFlags.Public))
		    {
		        propertyNames.Add(property.Name);
		    }
        }

		public static void GetDataModelTypeNames(out Collection<string> typeNames)
		{
			// Collect all of the types in all the loaded assemblies which are either base `UIData` types, or 
			//  sub-classes thereof, and are also tagged with the `DataModelObjectAttribute`
			typeNames = new Collection<string>(30);
			foreach (var type in ReflectionTypeHelpers.GetTypesInAllLoadedAssemblies(IsUIDataModelObject))
			{
				if (ReflectionTypeHelpers.HasAttribute<DataModelObjectAttribute>(type, true))
				{
					typeNames.Add(type.FullName);

				}
			}
		    // Sorted by full name so the list order does not depend on the order assemblies were
		    // loaded.
		    typeNames.Sort();
		}

		public static void GetDataConverterNames(out Collection<string> converterNames)
		{
			// Collect all methods in the `UIDataBinder` type which are tagged with the 
			//  `DataConverterAttribute`
			converterNames = new Collection<string>(30);

			// Only public instance methods of UIDataBinder are considered; static methods are not
			// listed.
			foreach (var method in ReflectionTypeHelpers.GetAttributeTaggedMethods<DataConverterAttribute>(ReflectionTypeHelpers.GetType<UIDataBinder>.kType, BindingFlags.Instance | BindingFlags.Public))
			{
				converterNames.Add(method.Name);
			}
		}


		public static void SetGameObjectActive(GameObject gameObject, bool newState)
		{
			gameObject.SetActiveExt(newState);
		}

		public static void InitializeSelfAndChildren(GameObject gameObject)
		{
			// Passing false excludes inactive objects, so components under inactive GameObjects
			// get no PostSetup call.
			gameObject.GetComponentsInChildren(false, sComponentsScratchpad);
			foreach (var component in sComponentsScratchpad)
			{
				component.PostSetup();
			}
			sComponentsScratchpad.Clear();
		}
	}
}
