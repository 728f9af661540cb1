// Stand-in for the Unity engine, written from the game's calls: the UI and event system types.
namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
		public bool supportRichText = true;
		public bool resizeTextForBestFit;
	}

	public class Image : Behaviour {
	}

	public class Button : Behaviour {
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {
	}

	public interface IPointerEnterHandler {
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler {
		void OnPointerExit(PointerEventData eventData);
	}
}
