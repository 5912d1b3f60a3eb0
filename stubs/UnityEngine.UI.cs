// Stand-in for Unity's UI package (UnityEngine.UI): only the members the scripts call. Not Unity's code.
namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Button : Behaviour {
		// The button's graphic: the Image on its own object.
		public Image image { get { return GetComponent<Image> (); } }
	}

	public class Slider : Behaviour {
		float current;
		public float maxValue = 1;
		// Kept between 0 and maxValue, as the real slider keeps it.
		public float value { get { return current; } set { current = Mathf.Clamp (value, 0, maxValue); } }
		public bool IsActive () { return isActiveAndEnabled; }
	}
}
