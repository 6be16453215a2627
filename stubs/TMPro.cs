// Stand-in for TextMeshPro: a text component with no rendering.
namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.Component
	{
		public string text = "";
	}
}
