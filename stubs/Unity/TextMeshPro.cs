// Stand-in for TextMeshPro: a text and nothing that draws it.
namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.MonoBehaviour
	{
		public string text = "";
	}
}
