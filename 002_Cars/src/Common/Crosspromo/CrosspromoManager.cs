using UnityEngine;
using UnityEngine.UI;
using Common.Managers;
using Common.Managers.States;

namespace Common.Crosspromo
{
	/// <summary>
	/// Promotes another game: its icon shown under a pivot of a state's UI, a click opening its
	/// page. No icon set, nothing is shown.
	/// </summary>
	public class CrosspromoManager : Manager
	{
		public Sprite icon;
		public string promotedURL;

		private Button shownIcon;

		/// <summary>
		/// Nothing to set up; the icon is made when first shown.
		/// </summary>
		public override void Init()
		{
		}

		/// <summary>
		/// One icon at a time: shown again, it moves under the new pivot. The pivot is in the
		/// state's UI, so the icon shows and hides with it.
		/// </summary>
		public void TryToShowIconAt(State state, Transform pivot)
		{
			if (icon == null)
				return;
			if (shownIcon == null)
			{
				var iconGO = new GameObject("CrosspromoIcon");
				iconGO.AddComponent<Image>().sprite = icon;
				shownIcon = iconGO.AddComponent<Button>();
				shownIcon.onClick.AddListener(() => Application.OpenURL(promotedURL));
			}
			shownIcon.transform.SetParent(pivot, false);
		}
	}
}
