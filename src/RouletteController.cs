using UnityEngine;

/// <summary>
/// Counts the free spins and respins; while free spins are below the maximum, one more is added
/// each time freespinInterval runs out.
/// </summary>
public class RouletteController : MonoBehaviour
{
    public int freespinCount;
    public int respinCount;
    public int freespinMaxCounter = 3;
    public float freespinInterval = 600f;

    private float freespinTimeLeft;

    void Awake()
    {
        StationInjector.the.SetObject<RouletteController>(this);
    }

    void Start()
    {
        freespinTimeLeft = freespinInterval;
    }

    void Update()
    {
        if (freespinCount < freespinMaxCounter)
        {
            freespinTimeLeft -= Time.deltaTime;
            if (freespinTimeLeft <= 0)
            {
                freespinCount++;
                freespinTimeLeft = freespinInterval;
            }
        }
    }

    /// <summary>
    /// The time left to the next free spin as mm:ss, counting whole seconds up.
    /// </summary>
    public string GetFormatedFreespinTime()
    {
        int seconds = (int)System.Math.Ceiling(freespinTimeLeft);
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }

    void OnDestroy()
    {
        StationInjector.the.RemoveObject<RouletteController>(false);
    }
}
