// Stand-in for Unity's UI components (UnityEngine.UI): plain values, nothing drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color;
	}

	public class Image : MonoBehaviour
	{
		public float fillAmount = 1;
		public Sprite sprite;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent ();
	}

	public class Slider : MonoBehaviour
	{
		float current;
		public UnityEvent<float> onValueChanged = new UnityEvent<float> ();

		/// <summary>Setting a new value fires onValueChanged.</summary>
		public float value {
			get { return current; }
			set {
				if (current == value)
					return;
				// Stores any value unclamped, unlike Unity's Slider, which clamps to its min and
				// max.
				current = value;
				onValueChanged.Invoke (value);
			}
		}
	}

	public class ScrollRect : MonoBehaviour { public RectTransform content; }
}
