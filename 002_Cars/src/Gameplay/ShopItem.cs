/*
 * Defines shop entries and builds the default catalogue that ShopManager loads. A plain item costs
 * its base price. A level-dependent item adds a per-level amount based on the currently chosen
 * level number, read again on every price access. ShopItems also defines the ID scheme used as
 * both dictionary and PlayerPrefs keys.
 */
using System.Collections.Generic;

using Gameplay;
using Maps;

namespace Gameplay {
  public class ShopItem {
    public string id = string.Empty;
    public int basePrice = 1;
    public int ownedCount = 0;

    public ShopItem(string id, int defaultPrice, int ownedOnStart) {
      this.id = id;
      this.basePrice = defaultPrice;
      this.ownedCount = ownedOnStart;
    }

    /// <summary>
    /// Virtual, so ShopManager.GetPrice can read either item type through the base class.
    /// </summary>
    public virtual int price { get {
        return basePrice;
      }
    }
  }

  /// <summary>
  /// Price = base price + levelToPriceMultiplier * level
  /// </summary>
  public class LevelDependentShopItem : ShopItem {
    public int levelToPriceMultiplier;

    public LevelDependentShopItem(string id, int defaultBasePrice, int defaultLevelMultiplier, int ownedOnStart) : base(id, defaultBasePrice, ownedOnStart) {
      this.levelToPriceMultiplier = defaultLevelMultiplier;
    }

    /// <summary>
    /// Example: base 200, multiplier 10 and chosen level 5 give 250.
    /// </summary>
    public override int price { get {
        return basePrice + levelToPriceMultiplier * Common.Managers.Manager.Get<LevelsManager>().currentChoosedLevelNo;
      }
    }
  }

  public static class ShopItems {
    public static List<ShopItem> GetBaseShopItems() {
      var result = new List<ShopItem>();

      // Car 1 is free, and cars 2 and 3 cost 500 and 1000.
      for (int i = 1; i <= 3; i++) {
        result.Add(new ShopItem(GetIdForCar(i), (i - 1) * 500, 0));
      }

      // Builds 36 upgrades (three cars × four kinds × three levels), each priced carNo × 30 ×
      // level, so shop.car.2.speed.3 costs 180.
      for (int carNo = 1; carNo <= 3; carNo++) {
        foreach (var upgrade in new string[] { "brakes", "controlability", "durability", "speed" }) {
          for (int upgradeNo = 1; upgradeNo <= 3; upgradeNo++) {
            result.Add(new ShopItem(GetIdForUpgrade(carNo, upgrade, upgradeNo), carNo * 30 * upgradeNo, 0));
          }
        }
      }

      return result;
    }

    public static List<LevelDependentShopItem> GetSpecialShopItems() {
      var result = new List<LevelDependentShopItem>();

      result.Add(new LevelDependentShopItem(GetIdForSkipLevel(), 200, 10, 0));
      result.Add(new LevelDependentShopItem(GetIdForRenewTime(), 100, 10, 0));
      result.Add(new LevelDependentShopItem(GetIdForRenewHealth(), 100, 10, 0));

      return result;
    }
    /// <summary>
    /// IDs must stay unique and stable, because ShopManager inserts them with Dictionary.Add and
    /// stores owned counts under them.
    /// </summary>
    public static string GetIdForCar(int carNo) {
      return "shop.car." + carNo;
    }

    public static string GetIdForUpgrade(int carNo, string upgradeName, int upgradeLevelNo) {
      return "shop.car." + carNo + "." + upgradeName + "." + upgradeLevelNo;
    }
    public static string GetIdForSkipLevel() {
      return "shop.extra.skip.level";
    }

    public static string GetIdForRenewTime() {
      return "shop.extra.renew.time";
    }

    public static string GetIdForRenewHealth() {
      return "shop.extra.renew.health";
    }

  }
}
