// Stand-in for the Unity engine (UnityEngine.UI.ScrollRect, HorizontalLayoutGroup, GridLayoutGroup): nothing is laid out or scrolled by input.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; set; }
	}

	[RequireComponent(typeof(RectTransform))]
	public class HorizontalLayoutGroup : UIBehaviour { }

	[RequireComponent(typeof(RectTransform))]
	public class GridLayoutGroup : UIBehaviour { }
}
