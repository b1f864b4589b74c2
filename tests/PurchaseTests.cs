/*
 * Checks that Purchaser.RemoveAds sets the noads key and GameManager.noads only when the test
 * store pays.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PurchaseTests
{
    [Fact]
    public void RemoveAdsStoresTheKeyOnlyWhenTheStorePays()
    {
        Engine.Reset();
        UnityPurchasing.SetPrice(Purchaser.NOADS, "$0.99");
        Purchaser purchaser = new GameObject("purchaser").AddComponent<Purchaser>();
        Engine.Step();

        purchaser.RemoveAds();
        Assert.False(PlayerPrefs.HasKey("noads"));

        UnityPurchasing.pays = true;
        try
        {
            purchaser.RemoveAds();
        }
        finally
        {
            // pays is reset in finally so later tests see a store that doesn't pay.
            UnityPurchasing.pays = false;
        }
        Assert.Equal(1, PlayerPrefs.GetInt("noads"));
        Assert.Equal(1, GameManager.noads);
    }
}
