using System;

public static class EnumExtension
{
	/// <summary>
	/// The member's Description text, e.g. "buy.real" for SwrveActionManager.ActionType.buyreal.
	/// </summary>
	public static string ToDescription(this Enum value)
	{
		return UIManager.GetEnumDes(value);
	}
}
