/*
 * Keeps a level per unit type and raises it by one per upgrade press, up to 3. Each new level is
 * dispatched with the chosen card through onUnitUpgrade. A close press destroys the object only
 * while closeAvailable is true. The screen is registered in StationInjector from Awake until
 * OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public enum UnitType
{
    Sword,
    Spear,
    Archer,
    Mounted,
    Siege
}

public struct UnitUpgrade
{
    public UnitType type;
    public int level;
    public int cardSelected;
}

/// <summary>
/// The units technology screen: raises unit levels and closes only while closeAvailable.
/// </summary>
public class UIUnitsTechnology : MonoBehaviour
{
    public StationSignal<UnitUpgrade> onUnitUpgrade = new StationSignal<UnitUpgrade>();

    // Set to false by windows that must be closed first.
    public bool closeAvailable = true;

    private Dictionary<UnitType, int> unitLevels = new Dictionary<UnitType, int>();

    #region constants
    private const int UNIT_MAX_LEVEL = 3;
    #endregion

    void Awake()
    {
        StationInjector.the.SetObject<UIUnitsTechnology>(this);
    }

    public void ButtonPressUpgrade(UnitType type, int cardSelected)
    {
        int level;
        // A type that was never upgraded reads as level 0, so its first press gives level 1.
        unitLevels.TryGetValue(type, out level);
        if (level < UNIT_MAX_LEVEL)
        {
            unitLevels[type] = ++level;
            onUnitUpgrade.Dispatch(new UnitUpgrade { type = type, level = level, cardSelected = cardSelected });
        }
    }

    public void ButtonPressCloseWindow()
    {
        if (closeAvailable)
        {
            Destroy(this.gameObject);
        }
    }

    void OnDestroy()
    {
        StationInjector.the.RemoveObject<UIUnitsTechnology>(false);
    }
}
