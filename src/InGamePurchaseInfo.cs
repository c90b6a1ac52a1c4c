using System;

/// <summary>
/// How the in-run buy button shows a purchase: its icon and how long it stays up.
/// </summary>
[Serializable]
public class InGamePurchaseInfo
{
	public string IconName;
	public float Timeout;

	public InGamePurchaseInfo(string iconName, float timeout)
	{
		IconName = iconName;
		Timeout = timeout;
	}
}
