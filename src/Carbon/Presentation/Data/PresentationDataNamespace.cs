// Carbon.Presentation.Data is imported by UIAbilityHelper.cs but nothing from it is used: it only has to exist.
namespace Carbon.Presentation.Data
{
}
