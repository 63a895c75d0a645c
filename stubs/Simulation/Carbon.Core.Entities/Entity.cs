// Stand-in for the game simulation's Carbon.Core.Entities.Entity<T> (the game simulation is not part of this library); written from this project's callers.
using System;
using System.Collections.Generic;
using Carbon.Presentation;
using Carbon.Simulation;

namespace Carbon.Core.Entities
{
	/// <summary>
	/// A handle on an entity: its id, plus the plain data the UI reads from it (its elements, its lifetime stage and
	/// its ability views). Two handles are equal when their ids are. <see cref="None"/> (id 0) is "no entity".
	/// </summary>
	public struct Entity<T> : IEquatable<Entity<T>>
	{
		public static readonly Entity<T> None = default(Entity<T>);

		private readonly object[] mElements;

		/// <param name="id">Non-zero id (0 is reserved for <see cref="None"/>).</param>
		/// <param name="lifetimeStage">The entity's current lifetime stage.</param>
		/// <param name="abilityViews">The entity's ability views (copied; null means none).</param>
		/// <param name="elements">The elements the entity carries, found by type with <see cref="GetBuffedElement{TElement}"/>.</param>
		public Entity(int id, EntityLifetimeStage lifetimeStage, IEnumerable<AbilityView> abilityViews, params object[] elements)
		{
			Id = id;
			LifetimeStage = lifetimeStage;
			AbilityViews = abilityViews != null ? new List<AbilityView>(abilityViews) : new List<AbilityView>();
			mElements = elements != null ? (object[])elements.Clone() : new object[0];
		}

		public int Id { get; }

		public EntityLifetimeStage LifetimeStage { get; }

		/// <summary>The entity's ability views; null for <see cref="None"/>.</summary>
		public List<AbilityView> AbilityViews { get; }

		/// <summary>The first element of type <typeparamref name="TElement"/> the entity carries, or null.</summary>
		public TElement GetBuffedElement<TElement>() where TElement : class
		{
			if (mElements != null)
			{
				foreach (object element in mElements)
				{
					if (element is TElement match)
					{
						return match;
					}
				}
			}
			return null;
		}

		public bool Equals(Entity<T> other)
		{
			return Id == other.Id;
		}

		public override bool Equals(object obj)
		{
			return obj is Entity<T> other && Equals(other);
		}

		public override int GetHashCode()
		{
			return Id;
		}

		public static bool operator ==(Entity<T> a, Entity<T> b)
		{
			return a.Id == b.Id;
		}

		public static bool operator !=(Entity<T> a, Entity<T> b)
		{
			return a.Id != b.Id;
		}
	}
}
