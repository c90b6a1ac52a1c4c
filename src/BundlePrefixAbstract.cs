/// <summary>
/// Store product ids are the company and app ids before the shop item id: "com.company.app." + id.
/// </summary>
public abstract class BundlePrefixAbstract<T> where T : BundlePrefixAbstract<T>, new()
{
	private static T instance;

	internal abstract string AppID { get; }

	internal abstract string CompanyID { get; }

	public static string InAppPurchaseIDPrefix()
	{
		if (instance == null)
		{
			instance = new T();
		}
		return instance.CompanyID + "." + instance.AppID + ".";
	}
}
