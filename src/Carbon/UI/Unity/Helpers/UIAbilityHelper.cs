/*
 * Selects which ability buttons a UI shows for an entity. GetCategorizedAbilities works only when
 * the local commander can control the entity or the viewer is an observer. It takes the button
 * layouts for the entity's current lifetime stage and fills result with entries from the layout at
 * layoutIndex that pass each button's type check and display requirement. Observers see only the
 * "Observer" category and others see every other category. GetEntityUncategorizedAbilities
 * collects the entity's abilities, then removes each one referenced by a button in any layout,
 * leaving those placed in no layout.
 */
using Carbon.Core.Entities;
using Carbon.Presentation;
using Carbon.Simulation;
using Carbon.Simulation.Data;
using Carbon.Presentation.Data;
using Carbon.Core.Collections;
using System.Collections.Generic;
using Carbon.Attributes;
using Carbon.Presentation.Unity;
using Carbon.Core.Collections.Extensions;

namespace Carbon.UI.Unity
{
	public static class UIAbilityHelper
	{
		public static void GetCategorizedAbilities(Entity<Pres> entity, Entity<Pres> localPresCommander, HashSet<AbilityButtonCategoryEntryAttributes> result, ICommanderInteractionProvider<Pres> commanderInteractionProvider, RequirementValidator<Pres> requirementValidator, int layoutIndex, bool isObserver)
		{
            if (entity != Entity<Pres>.None)
            {
                // Without control and not observing, the array is null, so the IsNullOrEmpty check
                // skips the rest and result is left unchanged.
                var buttonLayoutArray = (commanderInteractionProvider.CommanderCanControl(entity) || isObserver) ? GetAbilityButtonLayoutArrayForEntityCurrentLifetimeStage(entity) : null;
                if (!buttonLayoutArray.IsNullOrEmpty())
                {
                    // layoutIndex has to be a valid index into this array; it is not range-checked
                    // here.
                    DetermineAbilityButtonArrangementForLayout(buttonLayoutArray[layoutIndex], entity, localPresCommander, result, requirementValidator, isObserver);
                }
            }
        }

        public static void GetEntityUncategorizedAbilities(Entity<Pres> entity, Entity<Pres> localPresCommander, Collection<AbilityView> abilityViews)
		{
			var unbuffedAbilityViewsForEntity = AbilityPresHelpers.GetEntityAbilities(entity);

			if (unbuffedAbilityViewsForEntity == null || unbuffedAbilityViewsForEntity.Count == 0)
			{
				return;
			}

			// Starts from every ability view and prunes those that some layout button covers; with
			// no layout attributes all of them are kept.
			abilityViews.AddRange(unbuffedAbilityViewsForEntity);

			var abilityLayoutAttributes = entity.GetBuffedElement<AbilityLayoutCollectionAttributes>();
			if (abilityLayoutAttributes == null)
			{
				return;
			}

			foreach(var layoutGroup in abilityLayoutAttributes.ButtonLayoutCollection)
			{
				foreach (var layout in layoutGroup.Layouts)
				{
					foreach (var category in layout.Categories)
					{
						for (var j = 0; j < category.Buttons.Length; j++)
						{
							AbilityButtonCategoryEntryAttributes buttonConfig = category.Buttons[j];
							AbilityButtonAttributes abilityButtonConfig = buttonConfig.Button.Reference;
							AbilityAttributes abilityConfig = abilityButtonConfig.Ability.Reference;

							// Walks backwards so RemoveAt cannot shift entries not yet visited;
							// the break removes at most one view per button entry.
							for (int h = abilityViews.Count - 1; h >= 0; --h)
							{
								if (abilityViews[h].Attributes.ID == abilityConfig.ID)
								{
									abilityViews.RemoveAt(h);
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the button layouts for the entity's current lifetime stage, or null when the
		/// entity has no layout attributes or that stage has no entry.
		/// </summary>
		private static AbilityButtonLayoutAttributes[] GetAbilityButtonLayoutArrayForEntityCurrentLifetimeStage(Entity<Pres> entity)
		{
			var abilityLayoutAttributes = entity.GetBuffedElement<AbilityLayoutCollectionAttributes>();
			if (abilityLayoutAttributes != null)
			{
                var entityLifetimeStage = EntityLifetimeHelper.GetCurrentEntityLifetimeStage(entity);
                if (abilityLayoutAttributes.TryGetAbilityButtonLayoutArrayForLifetimeStage(entityLifetimeStage, out var abilityButtonLayoutArray))
				{
					return abilityButtonLayoutArray;
				}
			}

			return null;
		}

		private static void DetermineAbilityButtonArrangementForLayout(AbilityButtonLayoutAttributes layout, Entity<Pres> entity, Entity<Pres> localPresCommander, HashSet<AbilityButtonCategoryEntryAttributes> result, RequirementValidator<Pres> requirementValidator, bool isObserver)
		{
			var arrangement = layout.Categories;

            // Observer mode and normal mode use disjoint category sets, split on the "Observer"
            // category ID.
            if(isObserver)
            {
                //we need this because observers red-cross abilities are stored as regular buttons
                foreach (var subCategory in arrangement)
                {
                    if (subCategory.CategoryID == "Observer")
                    {
                        DetermineAbilityButtonArrangementForCategory(subCategory, entity, localPresCommander, result, requirementValidator);
                    }
                }
            }
            else
            {
                foreach (var subCategory in arrangement)
                {
                    if (subCategory.CategoryID != "Observer")
                    {
                        DetermineAbilityButtonArrangementForCategory(subCategory, entity, localPresCommander, result, requirementValidator);
                    }
                }
            }
        }

		private static void DetermineAbilityButtonArrangementForCategory(AbilityButtonCategoryAttributes categoryAttributes, Entity<Pres> entity, Entity<Pres> localPresCommander, HashSet<AbilityButtonCategoryEntryAttributes> result, RequirementValidator<Pres> requirementValidator)
		{
			for (var j = 0; j < categoryAttributes.Buttons.Length; ++j)
			{
				var buttonConfig = categoryAttributes.Buttons[j];

				// Entries already in result are skipped, so a button listed under several
				// categories is evaluated and added once.
				if (result.Contains(buttonConfig)) continue;

				var abilityButtonConfig = buttonConfig.Button.Reference;
				var showAbilityButton = false;

				// Additional buttons also need a matching ability view that is not hidden; Call
				// buttons need only the display requirement; any other button type is never shown.
				switch (abilityButtonConfig.ButtonType)
				{
					case ButtonOperationType.Additional:
						if (AbilityViewCollectionProcessor.TryGetAbilityViewMatchingAttributes(entity, abilityButtonConfig.Ability.Reference, out AbilityView ability))
						{
							if (!ability.IsHidden)
							{
								showAbilityButton = ValidateAbilityButtonDisplayRequirement(abilityButtonConfig, entity, localPresCommander, requirementValidator);
							}
						}
						break;
					case ButtonOperationType.Call:
						showAbilityButton = ValidateAbilityButtonDisplayRequirement(abilityButtonConfig, entity, localPresCommander, requirementValidator);
						break;
				}

				if (showAbilityButton) result.Add(buttonConfig);
			}
		}

		private static bool ValidateAbilityButtonDisplayRequirement(AbilityButtonAttributes abilityButtonAttributes, Entity<Pres> entity, Entity<Pres> localPresCommander, RequirementValidator<Pres> requirementValidator)
		{
			// A button with no display requirement is always shown, provided its type check
			// passed.
			var displayRequirement = abilityButtonAttributes.DisplayRequirement.Reference;

			if (displayRequirement != null)
			{
				// Adds the local commander to the validator's context scratchpad and builds a
				// context from the entity and commander before checking the requirement.
				requirementValidator.GetContextObjectScratchpad().Add(localPresCommander);
				RequirementContext<Pres> requirementContext = new RequirementContext<Pres>(entity, localPresCommander);
				return RequirementHelper<Pres>.CheckRequirements(requirementValidator, requirementContext, displayRequirement, true);
			}

			return true;
		}
	}
	}
