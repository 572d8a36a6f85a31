/*
 * Drives one upgrade item. SetPrice and SetStatus get the chosen car from PlayerCarsManager and
 * build a shop id from that car, the upgrade type's enum name and the level. They then ask
 * ShopManager for the price or for ownership. SetStatus turns ownership into one of three visual
 * states. SetItemStatus first hides every background frame, so only the frame for the new state
 * shows.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Cars;

public class UpgradeItemController : MonoBehaviour 
{
    public enum UpgradeItemStatus
    {
        Bought,
        Available,
        Locked,
    }

    public enum UpgradeNames
    {
        speed,
        brakes,
        durability,
        controlability
    }
        
    /// <summary>
    /// Indexed by status: 0 is bought, 1 is available and 2 is locked, so the array needs at least
    /// three entries.
    /// </summary>
    public GameObject[] backgroundFrame;
    public GameObject lockIcon;
    public GameObject priceFrame;
    public GameObject boughtFrame;

    [Range(1, 3)]
    public int upgradeLevelNo;
    public UpgradeNames currentUpgradeType;

    private PlayerCarsManager carManager;
    private int currentCarIndex;

    public void SetPrice() 
    {
        this.carManager = Common.Managers.Manager.Get<PlayerCarsManager> ();
        // Car ids in the upgrade id are 1-based, so a choosenCarIndex of 0 gives car 1.
        this.currentCarIndex = this.carManager.choosenCarIndex + 1;

        // The true argument makes the lookup also find the Text while the price frame is inactive,
        // as it is for bought items.
        Text priceText = this.priceFrame.GetComponentInChildren<Text> (true);
        priceText.text = Common.Managers.Manager.Get<Gameplay.ShopManager> ().GetPrice (Gameplay.ShopItems.GetIdForUpgrade (this.currentCarIndex, this.currentUpgradeType.ToString (), this.upgradeLevelNo)).ToString ();
    }

    public void SetStatus() 
    {
        this.carManager = Common.Managers.Manager.Get<PlayerCarsManager> ();
        this.currentCarIndex = this.carManager.choosenCarIndex + 1;

        bool currentUpgradeBought = Common.Managers.Manager.Get<Gameplay.ShopManager> ().Owns (Gameplay.ShopItems.GetIdForUpgrade (this.currentCarIndex, this.currentUpgradeType.ToString (), this.upgradeLevelNo));
        // Level 1 has no prerequisite. Higher levels also check the level below: if neither is
        // owned the item is Locked, and if only the lower one is owned it is Available. Owning
        // this level makes it Bought whatever the lower level's state.
        switch (this.upgradeLevelNo) 
        {
            case 1:
                if (currentUpgradeBought == false) 
                {
                    this.SetItemStatus (UpgradeItemStatus.Available);
                } 
                else 
                {
                    this.SetItemStatus (UpgradeItemStatus.Bought);
                }
                break;
            default:
                bool previousUpgradeBought = Common.Managers.Manager.Get<Gameplay.ShopManager> ().Owns (Gameplay.ShopItems.GetIdForUpgrade (this.currentCarIndex, this.currentUpgradeType.ToString (), this.upgradeLevelNo - 1));
                if (currentUpgradeBought == false && previousUpgradeBought == false) 
                {
                    this.SetItemStatus (UpgradeItemStatus.Locked);
                } 
                else if (currentUpgradeBought == false && previousUpgradeBought == true) 
                {
                    this.SetItemStatus (UpgradeItemStatus.Available);
                } 
                else 
                {
                    this.SetItemStatus (UpgradeItemStatus.Bought);
                }
                break;
        }
    }

    private void SetItemStatus(UpgradeItemStatus status)
    {
        // Hiding all frames first stops a frame from an earlier status from staying visible.
        this.DisableBackgroundFrames ();
        switch (status) 
        {
            case UpgradeItemStatus.Bought:
                this.SetBought ();
                break;
            
            case UpgradeItemStatus.Available:
                this.SetAvailable ();
                break;

            case UpgradeItemStatus.Locked:
                this.SetLocked ();
                break;
        }
    }

    private void SetBought()
    {
        this.backgroundFrame [0].SetActive (true);
        this.lockIcon.SetActive (false);
        this.priceFrame.SetActive (false);
        this.boughtFrame.SetActive (true);
        // GetComponentInParent also checks this object itself, so the Button may sit here or on an
        // ancestor. Bought and locked items are made not clickable.
        this.gameObject.GetComponentInParent <Button> ().interactable = false;
    }

    private void SetAvailable()
    {
        this.backgroundFrame [1].SetActive (true);
        this.lockIcon.SetActive (false);
        this.priceFrame.SetActive (true);
        this.boughtFrame.SetActive (false);
        this.gameObject.GetComponentInParent <Button> ().interactable = true;
    }

    private void SetLocked()
    {
        this.backgroundFrame [2].SetActive (true);
        this.lockIcon.SetActive (true);
        // Locked items still show their price, unlike bought ones.
        this.priceFrame.SetActive (true);
        this.boughtFrame.SetActive (false);
        this.gameObject.GetComponentInParent <Button> ().interactable = false;
    }


    private void DisableBackgroundFrames()
    {
        foreach (GameObject frame in this.backgroundFrame) 
        {
            frame.SetActive (false);
        }
    }
}
