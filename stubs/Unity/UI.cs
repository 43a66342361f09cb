// Stand-in for Unity's uGUI (UnityEngine.UI): not Unity itself. The components only hold their values.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public virtual Color color { get; set; } = Color.white;

		public virtual Material material { get; set; } = new Material();
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class RawImage : Graphic
	{
	}

	public class Mask : MonoBehaviour
	{
	}
}
