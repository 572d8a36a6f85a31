/*
 * Holds the shop catalogue keyed by item ID and persists how many of each item the player owns.
 * Init must run first: it rebuilds the dictionary from ShopItems, then replaces each starting
 * count with any value stored in PlayerPrefs. Mutators only mark the data dirty, and the next
 * OnGUI writes every owned count back.
 */
using System.Collections.Generic;
using UnityEngine;

using Common.Managers;
using Common.Utils;

namespace Gameplay {
  public class ShopManager : Manager {
    /// <summary>
    /// Every method indexes this directly, so an unknown ID throws KeyNotFoundException.
    /// </summary>
    Dictionary<string, ShopItem> idToShopItem = new Dictionary<string, ShopItem>();

    bool prefsDirty = false;

    public override void Init() {
      PrepareShopItemDictionary();
      LoadOwnedCountsFromPlayerPrefs();
    }

    /// <summary>
    /// Prices change only in memory; saving writes owned counts alone, so Init restores the default
    /// prices.
    /// </summary>
    public void SetPrice(string itemId, int price) {
      idToShopItem[itemId].basePrice = price;
      prefsDirty = true;
    }

    /// <summary>
    /// The `as` cast yields null for a plain ShopItem, which makes this throw
    /// NullReferenceException.
    /// </summary>
    public void SetLevelDependentMultiplier(string itemId, int multiplier) {
      (idToShopItem[itemId] as LevelDependentShopItem).levelToPriceMultiplier = multiplier;
      prefsDirty = true;
    }

    public int GetPrice(string itemId) {
      return idToShopItem[itemId].price;
    }

    int OwnedCount(string itemId) {
      return idToShopItem[itemId].ownedCount;
    }

    public bool Owns(string itemId) {
      return OwnedCount(itemId) > 0;
    }

    public void AddOwned(string itemId) {
      idToShopItem[itemId].ownedCount++;
      prefsDirty = true;
    }

    public void RemoveOwned(string itemId) {
      idToShopItem[itemId].ownedCount--;
      prefsDirty = true;
    }

    void PrepareShopItemDictionary() {
      idToShopItem.Clear();

      foreach (var item in ShopItems.GetBaseShopItems()) {
        idToShopItem.Add(item.id, item);
      }

      foreach (var item in ShopItems.GetSpecialShopItems()) {
        idToShopItem.Add(item.id, item);
      }
    }

    void LoadOwnedCountsFromPlayerPrefs() {
      foreach (var kvp in idToShopItem) {
        kvp.Value.ownedCount = PlayerPrefs.GetInt("owned." + kvp.Key, kvp.Value.ownedCount);
      }
    }

    void SaveOwnedCountsToPlayerPrefs() {
      foreach (var kvp in idToShopItem) {
        PlayerPrefs.SetInt("owned." + kvp.Key, kvp.Value.ownedCount);
      }
    }

    /// <summary>
    /// Deferring the save to here lets several changes share one write of all counts.
    /// </summary>
    void OnGUI() {
      if (prefsDirty) {
        prefsDirty = false;
        SaveOwnedCountsToPlayerPrefs();
      }

    }

    /// <summary>
    /// Coins are deducted only when the balance covers the current price; a failed attempt changes
    /// nothing.
    /// </summary>
    public bool TryToBuy(string itemId) {
      var price = GetPrice(itemId);
      if (PlayerData.coins >= price) {
        PlayerData.coins -= price;
        AddOwned(itemId);

        Manager.Get<StatsManager>().ItemBought(itemId, 1);

        return true;
      } else {
        return false;
      }
    }

  }

}
