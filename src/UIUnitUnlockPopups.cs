/*
 * Shows a chain of unlock popups when a unit type reaches its top upgrade level. Start subscribes
 * to the sibling UIUnitsTechnology's onUnitUpgrade event, maps each UnitType to its Inspector
 * array and loads the popup prefab. A qualifying upgrade picks the UnlockGenericData for the
 * selected card. TryShowUnlockPopup then shows its unlocks one at a time, registering itself as
 * each popup's close handler. closeAvailable stays false until the list runs out.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(UIUnitsTechnology))]
public class UIUnitUnlockPopups : MonoBehaviour
{
    /// <summary>
    /// Set from a UI toggle through PopupAvailable; while false, upgrades show nothing.
    /// </summary>
    public bool popupEnabled = true;
    public UnlockGenericData[] swordPopups;
    public UnlockGenericData[] spearPopups;
    public UnlockGenericData[] rangedPopups;
    public UnlockGenericData[] mountedPopups;
    public UnlockGenericData[] siegePopups;
    

    // --- private ---
    private UIUnitsTechnology uiUnitsTechnology;

    private System.Collections.Generic.Dictionary<UnitType, UnlockGenericData[]> popupTable;

    private UnlockGenericData currentData;

    private int currentIndex;

    private GameObject popupPrefab;
    
    #region consts
    private const string POPUP_PREFAB_PATH = "UI/CanvasUnlockedGeneric";
    #endregion
    
    #region constants
    private const int UNIT_MAX_LEVEL = 3;
    #endregion
    
    
    #region private methods
    void Start()
    {   
        uiUnitsTechnology = GetComponent<UIUnitsTechnology>();

        uiUnitsTechnology.onUnitUpgrade.AddCallback(TryShowPopup);

        popupTable = new System.Collections.Generic.Dictionary<UnitType, UnlockGenericData[]>();

        // Only these five types get entries; Archer uses rangedPopups.
        popupTable.Add(UnitType.Sword, swordPopups);
        popupTable.Add(UnitType.Spear, spearPopups);
        popupTable.Add(UnitType.Archer, rangedPopups);
        popupTable.Add(UnitType.Mounted, mountedPopups);
        popupTable.Add(UnitType.Siege, siegePopups);

        popupPrefab = Resources.Load<GameObject>(POPUP_PREFAB_PATH);
    }

    private void TryShowPopup(UnitUpgrade data)
    {
        // Only level 3 triggers popups; e.g. a level 2 upgrade is ignored.
        if (popupEnabled && data.level == UNIT_MAX_LEVEL)
        {
            UnlockGenericData[] unlocks;

            popupTable.TryGetValue(data.type, out unlocks);

            // cardSelected indexes the type's array, so each array needs an entry per selectable
            // card; the chain restarts at the first unlock.
            currentData = unlocks[data.cardSelected];
            currentIndex = 0;

            TryShowUnlockPopup();
        }

    }

    private void TryShowUnlockPopup()
    {
        // E.g. with 2 unlocks, calls at index 0 and 1 show popups. The call made when the second
        // closes finds index 2 past the end and re-enables closing. A null unlocks array ends the
        // chain at once.
        if (currentData.unlocks != null && currentIndex < currentData.unlocks.Length)
        {
            uiUnitsTechnology.closeAvailable = false;


            var popup = Instantiate(popupPrefab);
            var popupScript = popup.GetComponent<UIUnlockPopupGeneric>();

            popupScript.data = currentData.unlocks[currentIndex];
            // The index advances before this popup closes, so the next call shows the following
            // unlock.
            currentIndex++;
            popupScript.onClosePopup.AddSingleCallback(TryShowUnlockPopup);
        }
        else
        {
            uiUnitsTechnology.closeAvailable = true;
            currentData = null;
        }
    }
    public void PopupAvailable (Toggle toggle) 
    {
        popupEnabled = toggle.isOn;
    }

    void OnDestroy()
    {
        // Stops upgrades from reaching this component after it is destroyed.
        uiUnitsTechnology.onUnitUpgrade.RemoveCallback(TryShowPopup, false);
    }
    #endregion
}
