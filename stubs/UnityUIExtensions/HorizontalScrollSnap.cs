// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions.HorizontalScrollSnap): a scroll view whose pages are
// the children of its ScrollRect's content; it snaps the content to the current page, at once or gliding there.
namespace UnityEngine.UI.Extensions
{
	public class HorizontalScrollSnap : MonoBehaviour
	{
		public float transitionSpeed = 7.5f;

		private bool gliding;
		private float targetX;

		public ScrollRect SRect
		{
			get { return GetComponent<ScrollRect>(); }
		}

		public int CurrentPage { get; private set; }

		/// <summary>
		/// Moves to the page (clamped to the pages there are).
		/// </summary>
		public void SetCurrentNumber(int page, bool animated)
		{
			RectTransform content = (SRect != null) ? SRect.content : null;
			if (content == null || content.childCount == 0)
			{
				CurrentPage = Mathf.Max(0, page);
				return;
			}
			CurrentPage = Mathf.Clamp(page, 0, content.childCount - 1);
			targetX = -((RectTransform)content.GetChild(CurrentPage)).anchoredPosition.x;
			gliding = animated;
			if (!animated)
			{
				content.anchoredPosition = new Vector2(targetX, content.anchoredPosition.y);
			}
		}

		private void Update()
		{
			if (!gliding || SRect == null || SRect.content == null)
			{
				return;
			}
			RectTransform content = SRect.content;
			float x = Mathf.Lerp(content.anchoredPosition.x, targetX, Time.unscaledDeltaTime * transitionSpeed);
			if (Mathf.Abs(x - targetX) < 0.01f)
			{
				x = targetX;
				gliding = false;
			}
			content.anchoredPosition = new Vector2(x, content.anchoredPosition.y);
		}
	}
}
