/*
 * Provides named, parent-linked references to UIData objects. The base class resolves child
 * properties through the referenced data and returns null when nothing is referenced. UIDataRef<T>
 * holds its data as a plain field. UIValueRef<T> routes every assignment through Value, so the old
 * data removes this reference and the new data adds it.
 */
using Carbon.Core;
using System;

namespace Carbon.UI.Unity
{
	public abstract class UIDataRef
	{
		public UIDataRef Parent { get; set; }
		public Name      Name   { get; set; }

		public abstract bool    HasValue { get; }
		public abstract bool    IsDynamic { get; }
		public abstract Type    DataType { get; }
		public abstract UIData  Data     { get; }

		public abstract void Initialize(UIData data);

		public UIDataRef GetProperty(string name)
		{
			return GetProperty(UIData.StringToName(name));
		}

		public UIDataRef GetProperty(Name name)
		{
			UIDataRef propRef = null;

			if (Data != null)
			{
			    propRef = Data.GetProperty(name);
			}

			return propRef;
		}

		public T GetData<T>() where T : UIData
		{
			return Data as T;
		}
	}

	public class UIDataRef<T> : UIDataRef where T : UIData
	{
		public static implicit operator T(UIDataRef<T> reference)
		{
			// A null reference and an empty one both convert to null, and data of another type
			// also converts to null through the as cast.
			if ((reference == null) || (reference.Data == null))
			{
				return default;
			}

		    return reference.Data as T;
		}

		protected UIData mData;

		public override bool   HasValue  => mData != null;
		public override bool   IsDynamic => false;
		public override Type   DataType  => ReflectionTypeHelpers.GetType<T>.kType;
		public override UIData Data      => mData;

		public override void Initialize(UIData data)
		{
			mData = data;
		}
	}

	public class UIValueRef<T> : UIDataRef<T> where T : UIData
	{
		public static readonly UIValueRef<T> kDefault;

		/// <summary>
		/// Uses a hard cast, so data held here that is not a T throws InvalidCastException, unlike
		/// the as cast in the base conversion.
		/// </summary>
		public static implicit operator T(UIValueRef<T> typedReference)
		{
			if ((typedReference == null) || (typedReference.Data == null))
			{
				return default;
			}

			return (T) typedReference.Data;
		}

		public override bool IsDynamic => true;

		public T Value
		{
			get { return mData as T; }
			set
			{
				// Assigning the object already held does nothing, so AddReference is never called
				// twice in a row for the same data.
				if (mData != value)
				{
					if (mData != null)
					{
						mData.RemoveReference(this);
					}

					mData = value;

					if (mData != null)
					{
						mData.AddReference(this);
					}
				}
			}
		}

		public void ClearValue()
		{
			Value = null;
		}

		/// <summary>
		/// Data that is not a T becomes null, which also removes this reference from any data held
		/// before.
		/// </summary>
		public override void Initialize(UIData data)
		{
			Value = data as T;
		}
	}
}
