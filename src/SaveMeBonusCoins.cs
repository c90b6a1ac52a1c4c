/*
 * Save-me bonus that pays coins: the amount is read through SwrveCustomResourceManager under the
 * save-me key, falling back to the serialized coins field, shown as +N, and added to the profile
 * on collect.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveMeBonusCoins : SaveMeBonusBase
{
    private const string SAVE_ME_BONUS_COINS_KEY = "bonus.coins.count";

    [SerializeField] private Text bonusCoinsCount;
    [SerializeField] private int coins;

    private int Coins
    {
        get
        {
            return SwrveCustomResourceManager.GetValue<int>(SwrveCustomResourceManager.SAVE_ME_RES_KEY, SAVE_ME_BONUS_COINS_KEY, coins);
        }
    }

    public override void CollectBonus()
    {
        Profile.Instance.Coins += Coins;

        // Logs the gained amount and the new balance. Example: 50 coins on a balance of 200 log 50
        // and 250.
        DlogManager.DlogMoneyFlow(DlogManager.MoneyType.Coins, Coins, Profile.Instance.Coins,
            (int)DlogManager.CoinsTransactionType.ADS, (int)DlogManager.CoinsSourceType.SAVE_ME, DlogManager.CurrentSceneName);
    }

    public override void SetBonusParams()
    {
        bonusCoinsCount.text = "+" + Coins;
    }
}
