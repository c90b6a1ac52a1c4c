/// <summary>
/// Tells every enabled GUIScreenControl when this popup shows or hides, looping over a copy of the
/// active list.
/// </summary>
public class GUIPopup : GUIControl
{
	protected override void OnShown()
	{
		foreach (var control in GUIScreenControl.Active.ToArray())
		{
			control.OnPopupShow(this);
		}
	}

	protected override void OnHidden()
	{
		foreach (var control in GUIScreenControl.Active.ToArray())
		{
			control.OnPopupHide(this);
		}
	}
}
