/// <summary>
/// Whether a gun is offered at its sale price.
/// </summary>
public enum GunSaleState
{
	NoneSale,
	SimpleSale,
	SuperSale
}
