/*
 * Shows one unlock popup when a power reaches level 1. On Start it subscribes to the sibling
 * UIGeneralTechnology's onPowerUpgrade event and loads the popup prefab from Resources. Each
 * qualifying upgrade creates the prefab and hands it the powerPopups entry for that power. It also
 * sets lockWindow, which stays set until the popup reports closing.
 */
using UnityEngine;

[RequireComponent (typeof(UIGeneralTechnology))]
public class UIPowersUnlockPopups : MonoBehaviour
{

    public UnlockGenericData[] powerPopups;

    // --- private ---
    private UIGeneralTechnology uiGeneralTechnology;

    private System.Collections.Generic.Dictionary<UnitType, UnlockGenericData[]> popupTable;

    private UnlockGenericData currentData;

    private GameObject popupPrefab;
    
    #region consts
    private const string POPUP_UNLOCK_PREFAB = "UI/CanvasUnlockedPower";
    #endregion

    #region constants
    private const int POWER_UNLOCK_LEVEL = 1;
    #endregion


    #region private methods
    void Start()
    {
        uiGeneralTechnology = GetComponent<UIGeneralTechnology>();

        uiGeneralTechnology.onPowerUpgrade.AddCallback(TryShowPopup);

        popupPrefab = Resources.Load<GameObject>(POPUP_UNLOCK_PREFAB);
    }

  
    private void TryShowPopup(PowerUpgrade data)
    {
        if (data.level == POWER_UNLOCK_LEVEL)
        {
            // powerIndex must be a valid index into the Inspector-filled powerPopups array; e.g.
            // powerIndex 2 picks the third entry.
            currentData = powerPopups[data.powerIndex];
  
            TryShowUnlockPopup();
        }

    }

    private void TryShowUnlockPopup()
    {
        uiGeneralTechnology.lockWindow = true;


        var popup = Instantiate(popupPrefab);
        var popupScript = popup.GetComponent<UIUnlockPopupGeneric>();

        popupScript.data = currentData;
        // Closing the popup runs OnPopupClose, which releases the window lock set above.
        popupScript.onClosePopup.AddSingleCallback(OnPopupClose);        
    }

    private void OnPopupClose()
    {
        uiGeneralTechnology.lockWindow = false;
        currentData = null;

    }

    void OnDestroy()
    {
        // Unsubscribing keeps later upgrades from calling into a destroyed component.
        uiGeneralTechnology.onPowerUpgrade.RemoveCallback(TryShowPopup, false);
        
    }
    #endregion

}
