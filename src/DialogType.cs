/// <summary>
/// Dialog kinds; the kind picks the dialog's title picture.
/// </summary>
public enum DialogType
{
	other,
	energy,
}
