// Stand-in for Unity's UnityEngine.AddComponentMenu (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
			componentMenu = menuName;
		}

		public AddComponentMenu(string menuName, int order)
		{
			componentMenu = menuName;
			componentOrder = order;
		}

		public string componentMenu { get; private set; }
		public int componentOrder { get; private set; }
	}
}
