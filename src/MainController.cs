using UnityEngine;

public enum WorldScreen
{
    Map,
    Attack
}

public class MainController : MonoBehaviour
{
    // The screen the player is on; Attack while in an invasion.
    public static WorldScreen worldScreen;
}
