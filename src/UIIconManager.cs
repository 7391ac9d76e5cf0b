/*
 * Icons are registered by parenting a GameObject under the panel and wrapping it in a handle.
 * Handle Show/Hide and the manager's active setter each call RefreshIcons, which recomputes
 * visibility and stacks the visible icons downward, highest priority first. BattleStart refreshes
 * by default but BattleEnd does not, so after a battle the layout stays as it was until something
 * refreshes.
 */
using System.Collections.Generic;
using UnityEngine;

public struct UIIconConfig {
    public bool battleIcon;
    public bool invasionIcon;
    public UIIconConfig(bool battleIcon = false, bool invasionIcon = false) {
        this.battleIcon = battleIcon;
        this.invasionIcon = invasionIcon;
    }
}

public class UIIconHandle {
    private UIIconManager manager;
    public GameObject gameObject;
    public UIIconConfig config;
    public int priority;
    public bool active;
    
    /// <summary>
    /// A new handle starts active, but registration does not refresh, so its GameObject keeps its
    /// current active state until the next RefreshIcons.
    /// </summary>
    public UIIconHandle(UIIconManager manager, GameObject gameObject, UIIconConfig config, int priority = 0) {
        this.manager = manager;
        this.gameObject = gameObject;
        this.priority = priority;
        this.config = config;
        active = true;
    }

    public void Show() {
        active = true;
        manager.RefreshIcons();
    }

    public void Hide() {
        active = false;
        manager.RefreshIcons();
    }
}

public class UIIconManager : MonoBehaviour {
    private bool _active;
    public bool active {
        get {
            return _active;
        }
        set {
            _active = value;
            RefreshIcons();
        }
    }
    /// <summary>
    /// Toggles the whole panel without changing any per-icon state, unlike active, which triggers a
    /// refresh.
    /// </summary>
    public bool hidden {
        get {
            return !iconPanel.activeSelf;
        }
        set {
            iconPanel.SetActive(!value);
        }
    }
        

    public GameObject iconPanel;
    /// <summary>
    /// Battle icons are clamped to at most this y, e.g. with -50 the first battle icon sits at
    /// min(0, -50) = -50 instead of 0.
    /// </summary>
    public float battleIconMinPosition;

    private bool inBattle;
    private bool inInvasion;

    private List<UIIconHandle> iconHandlers;

    private void Awake() {
        inBattle = false;
        inInvasion = false;
        iconHandlers = new List<UIIconHandle>();
        // Assigned through the property, so it also runs a refresh over the still empty list.
        active = true;
        StationInjector.the.SetObject<UIIconManager>(this);
    }

    public void BattleStart(bool refresh = true) {
        inBattle = true;
        if (refresh) {
            RefreshIcons();
        }
    }

    public void BattleEnd(bool refresh = false) {
        inBattle = false;
        if (refresh) {
            RefreshIcons();
        }
    }

	public void RefreshIcons() {
        // Invasion mode has no setter; it is re-read from the world screen on every refresh.
        inInvasion = MainController.worldScreen == WorldScreen.Attack;
        // Determine what icons to display based on current game state
        List<UIIconHandle> visibleIcons = new List<UIIconHandle>();
        foreach (var icon in iconHandlers) {
            bool displayed = CheckIconActive(icon);
            icon.gameObject.SetActive(displayed);
            if (displayed) {
                visibleIcons.Add(icon);
            }
        }
        // Sort the icons by priority
        visibleIcons.Sort((a, b) => {
            if (a.priority > b.priority) {
                return -1;
            }
            return a.priority == b.priority ? 0 : 1;
        });

        // Assign proper positions based on size
        float yPos = 0;
        foreach (var icon in visibleIcons) {
            var rt = icon.gameObject.GetComponent<RectTransform>();
            // yPos adds only each icon's height, e.g. heights 40 then 30 place icons at 0 and -40.
            rt.anchoredPosition = new Vector3(0, Mathf.Min(-yPos, icon.config.battleIcon ? battleIconMinPosition : 0)); 
            yPos += rt.sizeDelta.y;
        }
    }

    public bool CheckIconActive(UIIconHandle handle) {
        // Battle and invasion modes act as filters, e.g. in battle an icon without battleIcon is
        // hidden even when its handle is active.
        return active && handle.active && (!inBattle || handle.config.battleIcon) && (!inInvasion || handle.config.invasionIcon);
    } 

    public UIIconHandle NewIconFromObject(GameObject gameObject, UIIconConfig config, int priority = 0) {
        gameObject.transform.SetParent(iconPanel.transform, false);
        UIIconHandle handle = new UIIconHandle(this, gameObject, config, priority);
        iconHandlers.Add(handle); 
        return handle;
    }

    public void RemoveIcon(UIIconHandle handler) {
        // The GameObject is neither hidden nor destroyed here, and the remaining icons are not
        // re-laid out until the next refresh.
        iconHandlers.Remove(handler);
    }
    
    void OnDestroy() {
        StationInjector.the.RemoveObject<UIIconManager>(false);
    }
}
