// Stand-in for the game's classes that the plug-in patches and reads; the host sets the time.
using System;
using UnityEngine;

public class ZNet : MonoBehaviour
{
    public static ZNet instance;
    private double m_netTime;

    public double GetTimeSeconds() => m_netTime;

    public void SetNetTime(double time) => m_netTime = time;
}

public class Player : MonoBehaviour
{
    public static Player m_localPlayer;
}

public class Hud : MonoBehaviour
{
    public static Hud instance;
}

public class EnvMan : MonoBehaviour
{
    public long m_dayLengthSec = 1200;
    private float m_smoothDayFraction;

    /// <summary>
    /// Empty here, whereas the game's EnvMan.Awake sets up its environment state.
    /// </summary>
    private void Awake() { }

    private void Update() => m_smoothDayFraction = GetDayFraction();

    public float GetDayFraction() => (float)(ZNet.instance.GetTimeSeconds() % m_dayLengthSec / m_dayLengthSec);

    public bool IsNight()
    {
        float fraction = GetDayFraction();
        return fraction < 0.25f || fraction >= 0.75f;
    }

    public void SkipToMorning()
    {
        double time = ZNet.instance.GetTimeSeconds();
        double morning = Math.Floor(time / m_dayLengthSec) * m_dayLengthSec + m_dayLengthSec / 4.0;
        ZNet.instance.SetNetTime(morning > time ? morning : morning + m_dayLengthSec);
    }
}
