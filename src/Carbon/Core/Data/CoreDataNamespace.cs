// Carbon.Core.Data is imported by UITexture.cs and UIMovie.cs but nothing from it is used: it only has to exist.
namespace Carbon.Core.Data
{
}
