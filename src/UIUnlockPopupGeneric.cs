using UnityEngine;

/// <summary>
/// The unlock popup: shows data until its close button is pressed.
/// </summary>
public class UIUnlockPopupGeneric : MonoBehaviour
{
    public UnlockGenericData data;

    public StationSignal onClosePopup = new StationSignal();

    public void ButtonPressClosePopup()
    {
        // Listeners run before Destroy.
        onClosePopup.Dispatch();

        Destroy(this.gameObject);
    }
}
