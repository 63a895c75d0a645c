// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI (the Unity host is not available here); written from this project's callers.
namespace TMPro
{
	/// <summary>TextMesh Pro text on a UI canvas (all behaviour is in <see cref="TMP_Text"/>).</summary>
	public class TextMeshProUGUI : TMP_Text
	{
	}
}
