// Stand-in for Unity's UnityEngine.AddComponentMenu (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}

		public AddComponentMenu(string menuName, int order)
		{
		}
	}
}
