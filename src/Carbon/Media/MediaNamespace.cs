// Carbon.Media is imported by UIFEPanel.cs and UIHUDPanel.cs but nothing from it is used: it only has to exist.
namespace Carbon.Media
{
}
