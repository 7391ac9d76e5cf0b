using System.Collections.Generic;
using UnityEngine;

public struct PowerUpgrade
{
    public int powerIndex;
    public int level;
}

/// <summary>
/// The general technology screen: raises power levels, unless lockWindow is set.
/// </summary>
public class UIGeneralTechnology : MonoBehaviour
{
    public StationSignal<PowerUpgrade> onPowerUpgrade = new StationSignal<PowerUpgrade>();

    // Set while a popup over the screen is open.
    public bool lockWindow;

    private Dictionary<int, int> powerLevels = new Dictionary<int, int>();

    public void ButtonPressUpgrade(int powerIndex)
    {
        if (lockWindow)
        {
            return;
        }
        int level;
        powerLevels.TryGetValue(powerIndex, out level);
        powerLevels[powerIndex] = ++level;
        onPowerUpgrade.Dispatch(new PowerUpgrade { powerIndex = powerIndex, level = level });
    }
}
