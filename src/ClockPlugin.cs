using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;

namespace AlleLio
{
    /// <summary>
    /// Plugin that stretches the game's day to 2880 seconds, 24 virtual hours of 120 seconds each,
    /// with hours 0 to 4 as night and 4 to 24 as day. The EnvMan patches read that clock from
    /// network time, and OnGUI draws it under the minimap.
    /// </summary>
    [BepInPlugin(ModGUID, ModName, ModVersion)]
    [BepInDependency("com.dorvovik.core")]
    public class ClockPlugin : BaseUnityPlugin
    {
        public const string ModGUID = "com.dorvovik.clock48";
        public const string ModName = "AlleLio";
        public const string ModVersion = "1.5.0";

        // YENi NESiL MENU AYARLARI
        public static ConfigEntry<bool> ModAktif;
        public static ConfigEntry<bool> SaatGoster;

        // ONBELLEK (OPTIMIZASYON) DEGISKENLERI
        private static int sonGunDakikasi = -1;
        private static string onbellekMetin = "";
        private static bool sonGeceDurumu = false;

        // GORSEL (UI) NESNELERI
        private static Texture2D arkaPlan;
        private static GUIStyle gunduzStil;
        private static GUIStyle geceStil;

        private void Awake()
        {
            ModAktif = Config.Bind("Genel", "ModAktif", true, "48 dakikalik 24 saat (20s gunduz / 4s gece) dongusunu acar");
            SaatGoster = Config.Bind("Arayuz", "SaatGoster", true, "Mini harita altinda dijital saati gosterir");

            // Hands the same ConfigEntry objects to the core plugin's settings menu, so a change
            // there shows up in ModAktif.Value and SaatGoster.Value, which every patch reads.
            Dorvovik_Core.CorePlugin.AyarEkle("48 Dakika Saat", "Mod Aktif", "1 oyun gununu 48 dakikaya cikarir (1 saat = 2 dk).", ModAktif);
            Dorvovik_Core.CorePlugin.AyarEkle("48 Dakika Saat", "Dijital Saati Goster", "Mini harita altinda canli SS:DD saatini gosterir.", SaatGoster);

            var harmony = new Harmony(ModGUID);
            // Applies only the Harmony-attributed static methods declared in this class.
            harmony.PatchAll(typeof(ClockPlugin));
        }

        // 1. OMURGA: Oyunun gece-gunduz sayaclarini 2880 saniyeye zorlar
        [HarmonyPatch(typeof(EnvMan), "Awake")]
        [HarmonyPostfix]
        private static void GunUzunluguAwake(EnvMan __instance)
        {
            // Sets the length once, when EnvMan wakes up; the Update prefix below keeps it at 2880
            // after that.
            if (ModAktif.Value) __instance.m_dayLengthSec = 2880;
        }

        [HarmonyPatch(typeof(EnvMan), "Update")]
        [HarmonyPrefix]
        private static void GunesDongusuPrefix(EnvMan __instance)
        {
            if (!ModAktif.Value) return;
            // Runs before every EnvMan.Update, so any later change to the day length is put back
            // to 2880 before the game uses it.
            if (__instance.m_dayLengthSec != 2880) __instance.m_dayLengthSec = 2880;
        }

        // 2. GOKYUZU: Gunes konumu sanal saate gore ayarlanir
        [HarmonyPatch(typeof(EnvMan), "Update")]
        [HarmonyPostfix]
        private static void GunesDongusuPostfix(EnvMan __instance)
        {
            // With no ZNet instance there is no network time to read, so the game's own sky value
            // is kept.
            if (!ModAktif.Value || ZNet.instance == null) return;

            float sanalSaat = CanliSaatHesapla();
            float gokyuzuFrakisyonu;

            if (sanalSaat < 4f)
            {
                float gecePayi = sanalSaat / 4f;
                // Night spans 0.72 to 1.24 and wraps past 1. For example, hour 2 gives 0.72 + 0.5
                // * 0.52 = 0.98, and hour 3 gives 1.11, which wraps to 0.11.
                gokyuzuFrakisyonu = 0.72f + (gecePayi * 0.52f);
                if (gokyuzuFrakisyonu >= 1f) gokyuzuFrakisyonu -= 1f;
            }
            else
            {
                float gunduzPayi = (sanalSaat - 4f) / 20f;
                // Day spans 0.28 to 0.68. For example, hour 14 gives 0.28 + (10 / 20) * 0.4 =
                // 0.48.
                gokyuzuFrakisyonu = 0.28f + (gunduzPayi * 0.4f);
            }

            // Oyunun pürüzsüz frakisyonu (değeri) güncellenir
            Traverse.Create(__instance).Field("m_smoothDayFraction").SetValue(gokyuzuFrakisyonu);
        }

        /// <summary>
        /// Repeats the Update postfix's mapping, so anything calling GetDayFraction sees the same
        /// value the sky uses.
        /// </summary>
        [HarmonyPatch(typeof(EnvMan), "GetDayFraction")]
        [HarmonyPostfix]
        private static void GetDayFractionEsitle(ref float __result)
        {
            if (!ModAktif.Value || ZNet.instance == null) return;
            float sanalSaat = CanliSaatHesapla();

            if (sanalSaat < 4f)
            {
                float gokyuzuFrakisyonu = 0.72f + ((sanalSaat / 4f) * 0.52f);
                __result = (gokyuzuFrakisyonu >= 1f) ? gokyuzuFrakisyonu - 1f : gokyuzuFrakisyonu;
            }
            else
            {
                __result = 0.28f + (((sanalSaat - 4f) / 20f) * 0.4f);
            }
        }

        [HarmonyPatch(typeof(EnvMan), "IsNight")]
        [HarmonyPrefix]
        private static bool GeceKontrolu(ref bool __result)
        {
            // Returning true runs the original IsNight. Returning false, as at the end, skips it
            // and keeps __result.
            if (!ModAktif.Value || ZNet.instance == null) return true;
            float canliSaat = CanliSaatHesapla();
            __result = (canliSaat >= 0f && canliSaat < 4f); // 00:00 civi gece sayilir
            return false;
        }

        [HarmonyPatch(typeof(EnvMan), "SkipToMorning")]
        [HarmonyPrefix]
        private static bool SabahaAtla()
        {
            if (!ModAktif.Value || ZNet.instance == null) return true;
            double mutlakSaniye = ZNet.instance.GetTimeSeconds();
            double gunIciKalan = mutlakSaniye % 2880.0;
            // Morning is second 480, which is hour 4. For example, at second 2000 of the day, 480
            // - 2000 = -1520, plus 2880 gives 1360, landing on the next day's hour 4. Exactly at
            // 480 the distance is 0, so it skips a full day.
            double sabahaMesafe = 480.0 - gunIciKalan;
            if (sabahaMesafe <= 0) sabahaMesafe += 2880.0;
            ZNet.instance.SetNetTime(mutlakSaniye + sabahaMesafe);
            return false;
        }

        private static float CanliSaatHesapla()
        {
            double mutlakSaniye = ZNet.instance.GetTimeSeconds();
            double gunIciFrakisyon = (mutlakSaniye % 2880.0) / 2880.0;
            // C# % keeps the sign of the dividend, so a negative time gives a negative fraction;
            // adding 1 brings it back into 0 to 1.
            if (gunIciFrakisyon < 0f) gunIciFrakisyon += 1.0;
            return (float)(gunIciFrakisyon * 24.0);
        }

        // 3. PERFORMANS DOSTU ARAYÜZ ÇİZİMİ
        private void OnGUI()
        {
            if (!ModAktif.Value || !SaatGoster.Value || Player.m_localPlayer == null || Hud.instance == null || ZNet.instance == null) return;
            // OnGUI runs for several events per frame. Drawing only on Repaint avoids redoing the
            // work for layout and input events.
            if (Event.current.type != EventType.Repaint) return; // Sadece kare çizimi (Repaint) aşamasında çalışır dondurmaz!

            // Arka plan dokusu yalnizca bir kez olusturulur
            if (arkaPlan == null)
            {
                arkaPlan = new Texture2D(1, 1);
                arkaPlan.SetPixel(0, 0, new Color(0.08f, 0.08f, 0.1f, 0.78f));
                arkaPlan.Apply();
            }

            // GUI.skin can only be read inside OnGUI, which is why the styles are built here and
            // not in Awake.
            if (gunduzStil == null)
            {
                gunduzStil = new GUIStyle(GUI.skin.label) { fontSize = 15, fontStyle = FontStyle.Bold, alignment = TextAnchor.MiddleCenter };
                gunduzStil.normal.textColor = new Color(1f, 0.92f, 0.65f); // altın sarısı
                geceStil = new GUIStyle(GUI.skin.label) { fontSize = 15, fontStyle = FontStyle.Bold, alignment = TextAnchor.MiddleCenter };
                geceStil.normal.textColor = new Color(0.55f, 0.78f, 1f); // buz mavisi
            }

            float canliSaat = CanliSaatHesapla();
            // % 24 turns a value that the float cast rounded up to 24.0 back into hour 0.
            int saat = Mathf.FloorToInt(canliSaat) % 24;
            // The fractional hour becomes minutes. For example, 13.75 gives 0.75 * 60 = 45, shown
            // as 13:45.
            int dakika = Mathf.FloorToInt((canliSaat - Mathf.FloorToInt(canliSaat)) * 60f);

            // Metin Önbelleği: Metni saniyede 60 kez string olarak değiştirmek RAM patlatır, sadece saat veya dakika değiştiğinde değiştiririz
            int gunDakikasi = saat * 60 + dakika;
            if (gunDakikasi != sonGunDakikasi)
            {
                sonGunDakikasi = gunDakikasi;
                // Computed with the text, so the colour and the Gece/Gunduz label change on the
                // same minute.
                sonGeceDurumu = (saat >= 0 && saat < 4);
                onbellekMetin = string.Format("{0:00}:{1:00}  ({2})", saat, dakika, sonGeceDurumu ? "Gece" : "Gunduz");
            }

            // Anchored 230 px from the right edge and 235 px from the top, so the 210x28 panel
            // follows the screen width.
            Rect pano = new Rect(Screen.width - 230, 235, 210, 28);
            GUI.DrawTexture(pano, arkaPlan);
            GUI.Label(pano, onbellekMetin, sonGeceDurumu ? geceStil : gunduzStil);
        }
    }
}
