/*
 * Checks how UIAbilityHelper picks ability buttons for an entity. The class itself is the
 * commander-interaction provider, and its answer comes from mCanControl. When a button has a
 * display requirement, that requirement logs its ability and both of its arguments to mChecks and
 * then returns a fixed result. The test entity has views only for abilities 1, 2, 4 and 6, so
 * abilities 3 and 5 have none. Categorized fills a set with the already-present buttons, lets
 * GetCategorizedAbilities add to it, and copies the set out so the order can be compared.
 */
using System.Collections.Generic;
using System.Linq;
using Carbon.Core.Collections;
using Carbon.Core.Entities;
using Carbon.Presentation;
using Carbon.Simulation;
using Carbon.Simulation.Data;
using Xunit;
using Button = Carbon.Simulation.Data.AbilityButtonCategoryEntryAttributes;

namespace Carbon.UI.Unity.Tests
{
	public class UIAbilityHelperTests : UITestHost, ICommanderInteractionProvider<Pres>
	{
		/// <summary>
		/// This commander is passed to every query, and its ID 9 is the second number in each
		/// logged check.
		/// </summary>
		private static readonly Entity<Pres> kCommander = new Entity<Pres>(9, EntityLifetimeStage.Alive, null);
		private static readonly AbilityAttributes[] kAbilities = Enumerable.Range(1, 6).Select(id => new AbilityAttributes(id)).ToArray();
		private readonly List<string> mChecks = new List<string>();
		private readonly RequirementValidator<Pres> mValidator = new RequirementValidator<Pres>();
		private bool mCanControl = true;

		public bool CommanderCanControl(Entity<Pres> entity)
		{
			return mCanControl;
		}

		/// <summary>
		/// A null requirement gives a button with no display requirement, so no check is ever
		/// logged for it.
		/// </summary>
		private Button NewButton(int ability, ButtonOperationType type, bool? requirement = null)
		{
			RequirementAttributes display = requirement == null ? null : new RequirementAttributes((e, c) =>
			{
				mChecks.Add(ability + ":" + e + "," + c);
				return requirement.Value;
			});
			return new Button(new AbilityButtonAttributes(kAbilities[ability - 1], type, display));
		}

		private static AbilityButtonLayoutGroup Group(EntityLifetimeStage stage, params AbilityButtonCategoryAttributes[] categories)
		{
			return new AbilityButtonLayoutGroup(stage, new AbilityButtonLayoutAttributes(), new AbilityButtonLayoutAttributes(categories));
		}

		private static Entity<Pres> NewEntity(EntityLifetimeStage stage, params object[] elements)
		{
			// The view for ability 2 is built with the extra true argument, and the categorized
			// test expects its button to stay out.
			AbilityView[] views = { new AbilityView(kAbilities[0]), new AbilityView(kAbilities[1], true), new AbilityView(kAbilities[3]), new AbilityView(kAbilities[5]) };
			return new Entity<Pres>(1, stage, views, elements);
		}

		private List<Button> Categorized(Entity<Pres> entity, bool observer, params Button[] already)
		{
			HashSet<Button> result = new HashSet<Button>(8);
			foreach (Button button in already)
			{
				result.Add(button);
			}
			UIAbilityHelper.GetCategorizedAbilities(entity, kCommander, result, this, mValidator, 1, observer);
			List<Button> list = new List<Button>();
			foreach (Button button in result)
			{
				list.Add(button);
			}
			return list;
		}

		[Fact]
		public void CategorizedGivesShownButtonsOfCurrentStageLayout()
		{
			Button call = NewButton(5, ButtonOperationType.Call);
			Button callMet = NewButton(6, ButtonOperationType.Call, true);
			Button callUnmet = NewButton(5, ButtonOperationType.Call, false);
			Button visible = NewButton(1, ButtonOperationType.Additional, true);
			Button hidden = NewButton(2, ButtonOperationType.Additional);
			Button noView = NewButton(3, ButtonOperationType.Additional);
			Button unmet = NewButton(4, ButtonOperationType.Additional, false);
			Button known = NewButton(1, ButtonOperationType.Call, false);
			Button observer = NewButton(6, ButtonOperationType.Call);
			Entity<Pres> entity = NewEntity(EntityLifetimeStage.Alive, new AbilityLayoutCollectionAttributes(
				Group(EntityLifetimeStage.Dead, new AbilityButtonCategoryAttributes("Main", NewButton(6, ButtonOperationType.Call))),
				Group(EntityLifetimeStage.Alive,
					new AbilityButtonCategoryAttributes("Main", call, callMet, callUnmet, visible, known),
					new AbilityButtonCategoryAttributes("Observer", observer),
					new AbilityButtonCategoryAttributes("Extra", hidden, noView, unmet, call))));

			// Only the Alive group counts. known was already in the set and is kept without
			// checking its false requirement, and call has no requirement. callMet passes, while
			// callUnmet and unmet fail. hidden and noView stay out, the Observer category is
			// skipped, and the second call adds nothing new.
			Assert.Equal(new[] { known, call, callMet, visible }, Categorized(entity, false, known));
			// Checks run in layout order for each button with a requirement that is not yet in the
			// set: 6, 5 and 1 from Main, then 4 from Extra.
			Assert.Equal(new[] { "6:1,9", "5:1,9", "1:1,9", "4:1,9" }, mChecks);
			// The validator's scratchpad is left empty after the query.
			Assert.Empty(mValidator.GetContextObjectScratchpad());

			mCanControl = false;
			// In observer mode only the Observer category is used, even when the commander cannot
			// control the entity.
			Assert.Equal(new[] { observer }, Categorized(entity, true));
		}

		[Fact]
		public void CategorizedGivesNothingWithoutControllableEntityOrLayout()
		{
			Button call = NewButton(5, ButtonOperationType.Call);
			AbilityLayoutCollectionAttributes layouts = new AbilityLayoutCollectionAttributes(Group(EntityLifetimeStage.Alive, new AbilityButtonCategoryAttributes("Main", call)));

			// Each case yields nothing: no entity, a stage with no group, no layouts at all, and a
			// failed control check outside observer mode.
			Assert.Empty(Categorized(Entity<Pres>.None, false));
			Assert.Empty(Categorized(NewEntity(EntityLifetimeStage.Dead, layouts), false));
			Assert.Empty(Categorized(NewEntity(EntityLifetimeStage.Alive), false));
			mCanControl = false;
			Assert.Empty(Categorized(NewEntity(EntityLifetimeStage.Alive, layouts), false));
		}

		[Fact]
		public void UncategorizedGivesViewsWhoseAbilityIsInNoLayout()
		{
			Entity<Pres> entity = NewEntity(EntityLifetimeStage.Alive, new AbilityLayoutCollectionAttributes(
				Group(EntityLifetimeStage.Alive, new AbilityButtonCategoryAttributes("Main", NewButton(1, ButtonOperationType.Call))),
				Group(EntityLifetimeStage.Dead, new AbilityButtonCategoryAttributes("Observer", NewButton(4, ButtonOperationType.Additional)))));
			Collection<AbilityView> views = new Collection<AbilityView>();

			UIAbilityHelper.GetEntityUncategorizedAbilities(entity, kCommander, views);

			// Ability 1 sits in the Alive group and ability 4 in the Dead group, and both are left
			// out, so a group of any stage counts.
			Assert.Equal(new[] { 2, 6 }, views.Select(v => v.Attributes.ID));

			views.Clear();
			UIAbilityHelper.GetEntityUncategorizedAbilities(NewEntity(EntityLifetimeStage.Alive), kCommander, views);

			// With no layouts, every view is uncategorized and comes back in view order.
			Assert.Equal(new[] { 1, 2, 4, 6 }, views.Select(v => v.Attributes.ID));
		}
	}
}
