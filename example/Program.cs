// Ornek: oyunun ve BepInEx'in isini yapar; verilen her oyun zamaninda (saniye) bir kare calistirir, sonra uyur.
using System;
using System.Globalization;
using AlleLio;
using Dorvovik_Core;
using HarmonyLib;
using UnityEngine;

// The singletons are set before Awake and before any frame, since the clock is drawn only when a
// local player and a Hud exist.
ZNet.instance = new ZNet();
Player.m_localPlayer = new Player();
Hud.instance = new Hud();

var eklenti = new ClockPlugin();
eklenti.SendMessage("Awake");
foreach (var (kategori, ad, aciklama, ayar) in CorePlugin.Ayarlar)
    Console.WriteLine($"[{kategori}] {ad} = {ayar.Value}  ({aciklama})");

var envMan = new EnvMan();
envMan.SendMessage("Awake");

void Kare()
{
    envMan.SendMessage("Update");
    float gokyuzu = Traverse.Create(envMan).Field("m_smoothDayFraction").GetValue<float>();
    Console.WriteLine($"zaman {ZNet.instance.GetTimeSeconds()} s: m_dayLengthSec {envMan.m_dayLengthSec}, " +
        $"m_smoothDayFraction {gokyuzu:0.00}, GetDayFraction {envMan.GetDayFraction():0.00}, IsNight {envMan.IsNight()}");
    // Layout is sent before Repaint, as Unity does; only the Repaint pass prints anything.
    foreach (var olay in new[] { EventType.Layout, EventType.Repaint })
    {
        Event.current.type = olay;
        eklenti.SendMessage("OnGUI");
    }
}

foreach (string saniye in args)
{
    // Each argument is a game time in seconds, parsed with the invariant culture so that a dot is
    // the decimal separator in any locale.
    ZNet.instance.SetNetTime(double.Parse(saniye, CultureInfo.InvariantCulture));
    Kare();
}

envMan.SkipToMorning();
Console.WriteLine("uyku (SkipToMorning)");
Kare();
