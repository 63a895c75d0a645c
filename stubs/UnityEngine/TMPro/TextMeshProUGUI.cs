// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI (the Unity host is not available here); written from this project's callers.
namespace TMPro
{
	public class TextMeshProUGUI : TMP_Text
	{
	}
}
