/// <summary>
/// The camera cell that shows the daily bonus letters.
/// </summary>
public class GUILettersCameraCell : GUICameraCell
{
}
