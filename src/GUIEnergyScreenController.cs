/// <summary>
/// Reuses the coins screen but fills its shopItems list from ShopManager's energy purchases,
/// clearing the list first.
/// </summary>
public class GUIEnergyScreenController : GUICoinsScreenController
{
    protected override void CollectShopItems()
    {
        this.shopItems.Clear();
        foreach (EnergyShopItem item in SingletonMonoBehaviour<ShopManager>.Instance.EnergyPurchases)
        {
            this.shopItems.Add(item);
        }
    }
}
