/*
 * Shows a bonus popup that keeps the technology panel from closing while it is open and registers
 * itself with the injector for its lifetime. Escape or the close button re-enables closing,
 * notifies listeners, destroys the popup, and then OnDestroy unregisters it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindowBonus : MonoBehaviour
{
	UIUnitsTechnology uiUnitsTechnology;
	SfxUIController sfxUiController;

	public StationSignal onPopupClose = new StationSignal();

	void Awake()
	{
		uiUnitsTechnology = StationInjector.the.InjectInstance<UIUnitsTechnology>();
		sfxUiController = StationInjector.the.InjectInstance<SfxUIController>();

		uiUnitsTechnology.closeAvailable = false;

		{Canvas canvasLocal = GetComponent<Canvas>();//second canvas fix
			// The sort order ends where it started; only the two property writes happen.
			canvasLocal.sortingOrder += 1; canvasLocal.sortingOrder -= 1;
		}
		
		StationInjector.the.SetObject<UIWindowBonus>(this);
	}
	
	void Start()
	{
		sfxUiController.PlaySound(SfxUI.WindowOpen);
	}
	
	void LateUpdate()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ButtonPressCloseWindow();
		}
	}

	public void ButtonPressCloseWindow()
	{
		sfxUiController.PlaySound(SfxUI.ClickClose);
		uiUnitsTechnology.closeAvailable = true;

		// Listeners are notified before Destroy, while the popup object still exists.
		onPopupClose.Dispatch();

		Destroy(this.gameObject);
	}

	void OnDestroy()
	{
		StationInjector.the.RemoveObject<UIWindowBonus>(false);
	}
}
