// Stand-in for Unity's UI components: each holds the values that the scripts set and the host
// shows; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Component { public string text = ""; }

	public class Image : Component
	{
		public float fillAmount = 1;
		public Color color = Color.white;
	}

	public class Button : Component { public bool interactable = true; }

	public class Slider : Component { public float value; }

	public class InputField : Component { public string text = ""; }
}
