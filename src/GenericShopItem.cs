/*
 * A shop item that adds nothing to the ShopItem behaviour.
 */
using UnityEngine;

public class GenericShopItem : ShopItem {
}
