/// <summary>
/// A bouncing pointer or highlight, shown and hidden as a control.
/// </summary>
public class GUIBounceControl : GUIControl
{
}
