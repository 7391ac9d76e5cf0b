/*
 * Holds string constants for asset paths of UI canvases and windows, so code names one constant
 * instead of retyping the path. The class has no instance members, so its values are read as
 * ResourcesConstants.NAME.
 */
using UnityEngine;

public class ResourcesConstants : MonoBehaviour {

	//To prevent from write everytime the path
	public const string GENERAL_TREE_PATH = "UI/CanvasGeneralTree";
	public const string UNIT_TREE_PATH = "UI/CanvasUnitsTree";
	public const string CANVAS_STORE = "UI/CanvasStore";
	public const string CANVAS_CATAPULT = "UI/CanvasCatapult";
	public const string CANVAS_BALLISTA = "UI/CanvasBallista";
	public const string CANVAS_HEROES = "UI/CanvasHeroes";
	public const string CANVAS_BANK = "UI/CanvasBank";
	/// <summary>
	/// Unlike CANVAS_BANK, this path sits one folder deeper, under UI/BankTutorial.
	/// </summary>
	public const string CANVAS_BANK_UNLOCKED = "UI/BankTutorial/CanvasBankUnlocked";
	/// <summary>
	/// From here paths use the Canvas or Windows prefix instead of UI, with the wave and invasion
	/// result canvases under Canvas/Message.
	/// </summary>
	public const string CANVAS_EXTRA_BANK = "Canvas/CanvasExtraBank";
	public const string CANVAS_WAVE_WIN = "Canvas/Message/CanvasWaveWin";
	public const string CANVAS_WAVE_LOSE = "Canvas/Message/CanvasWaveLose";
	public const string CANVAS_INVASION_WIN = "Canvas/Message/CanvasInvasionWin";
	public const string CANVAS_INVASION_LOSE = "Canvas/Message/CanvasInvasionLose";
	public const string CANVAS_PAUSE = "Windows/CanvasPause";
	/// <summary>
	/// Separate iOS pause window; choosing between it and CANVAS_PAUSE is left to callers.
	/// </summary>
	public const string CANVAS_PAUSE_IOS = "Windows/CanvasPauseiOS";
    public const string CANVAS_BANK_CONECTION = "Windows/CanvasBankConnection";
    //INAPPS
    public const string CANVAS_XP_RELOAD = "Windows/INAPPS/CanvasXPReload";
	public const string CANVAS_COINS_RELOAD = "Windows/INAPPS/CanvasCoinsReload";
	public const string CANVAS_POWER_RELOAD = "Windows/INAPPS/CanvasPowerReload";
	public const string CANVAS_VIP_RELOAD = "Windows/INAPPS/CanvasVIPReload";
}
