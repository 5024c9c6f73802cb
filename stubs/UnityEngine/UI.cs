// Plain stand-in of Unity's UI components (UnityEngine.UI: Text, Image, Button, InputField,
// Dropdown): they hold what the scripts set and read; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;
			public OptionData(string text) { this.text = text; }
		}

		public List<OptionData> options = new List<OptionData>();
		public Text captionText;
		GameObject blocker;
		int valueIndex;

		/// <summary>Setting it shows that option's text in the caption.</summary>
		public int value
		{
			get { return valueIndex; }
			set { valueIndex = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1); RefreshShownValue(); }
		}

		public void ClearOptions() { options.Clear(); valueIndex = 0; RefreshShownValue(); }
		public void AddOptions(List<string> texts) { options.AddRange(texts.Select(t => new OptionData(t))); RefreshShownValue(); }

		public void RefreshShownValue()
		{
			if (captionText != null) captionText.text = options.Count > 0 ? options[value].text : "";
		}

		/// <summary>Opens the list and the full-screen "Blocker" canvas behind it.</summary>
		public void Show()
		{
			if (!gameObject.activeInHierarchy || !interactable || blocker != null) return;
			blocker = new GameObject("Blocker");
			blocker.AddComponent<Canvas>();
		}

		public void Hide()
		{
			if (blocker != null) Destroy(blocker);
			blocker = null;
		}
	}
}

namespace UnityEngine
{
	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
	}
}
