/// <summary>
/// A store product as the store describes it (read from its JSON).
/// </summary>
public class LLStoreProduct
{
	public string productIdentifier;
	public string localizedPrice;
}
