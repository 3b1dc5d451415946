/*
 * Checks ClockPlugin against the game stubs. The plug-in is built once in the static constructor,
 * after a cfg file is written, and its Awake is run there. Every test then shares that instance,
 * its settings and the static ZNet, Player and Hud singletons. Each frame sets the time on ZNet,
 * runs EnvMan.Update and then OnGUI, and captures what the GUI stub prints. The expected values
 * assume a 2880 s day in which one clock hour is 120 s.
 */
using System;
using System.IO;
using System.Linq;
using Dorvovik_Core;
using UnityEngine;
using Xunit;

namespace AlleLio.Tests
{
    // Eklenti, Harmony yamalari ve ayarlar surec boyunca paylasilir: eklenti bir kez yuklenir ve
    // testler tek sinifta, sirayla calisir.
    public class ClockPluginTests
    {
        private static readonly ClockPlugin eklenti;
        private static readonly bool yuklenenModAktif, yuklenenSaatGoster;

        static ClockPluginTests()
        {
            // The cfg must exist before the plug-in is constructed, because the BaseUnityPlugin
            // constructor reads it, and its file name must carry the plug-in's GUID.
            Directory.CreateDirectory("BepInEx/config");
            File.WriteAllText("BepInEx/config/com.dorvovik.clock48.cfg", "[Arayuz]\nSaatGoster = false\n");
            ZNet.instance = new ZNet();
            Player.m_localPlayer = new Player();
            Hud.instance = new Hud();
            eklenti = new ClockPlugin();
            eklenti.SendMessage("Awake");
            // Read before SaatGoster is overridden, so EklentiYuklenir can see the false from the
            // file and ModAktif, which the file leaves out, as true.
            yuklenenModAktif = ClockPlugin.ModAktif.Value;
            yuklenenSaatGoster = ClockPlugin.SaatGoster.Value;
            ClockPlugin.SaatGoster.Value = true;
        }

        [Fact]
        public void EklentiYuklenir()
        {
            Assert.True(yuklenenModAktif);
            Assert.False(yuklenenSaatGoster);
            Assert.Equal(new[] { ("48 Dakika Saat", ClockPlugin.ModAktif), ("48 Dakika Saat", ClockPlugin.SaatGoster) },
                CorePlugin.Ayarlar.Select(a => (a.kategori, a.ayar)));
            Assert.Equal(2880, YeniEnvMan().m_dayLengthSec);
        }

        private static EnvMan YeniEnvMan()
        {
            var envMan = new EnvMan();
            envMan.SendMessage("Awake");
            return envMan;
        }

        // Bir oyun karesi: EnvMan'in Update'i, sonra eklentinin OnGUI'si; cizilenleri dondurur.
        private static string Kare(EnvMan envMan, double saniye, EventType olay = EventType.Repaint)
        {
            ZNet.instance.SetNetTime(saniye);
            envMan.SendMessage("Update");
            Event.current.type = olay;
            // The GUI stub prints its draws, so Console.Out is swapped for a StringWriter around
            // OnGUI; an empty result means nothing was drawn.
            var eski = Console.Out;
            var cizilen = new StringWriter();
            Console.SetOut(cizilen);
            eklenti.SendMessage("OnGUI");
            Console.SetOut(eski);
            return cizilen.ToString();
        }

        [Fact]
        public void GunUzunluguUpdateIle2880eDoner()
        {
            var envMan = YeniEnvMan();
            envMan.m_dayLengthSec = 1200;
            Kare(envMan, 0);
            Assert.Equal(2880, envMan.m_dayLengthSec);
        }

        [Theory]
        [InlineData(1680, 0.48)]
        [InlineData(240, 0.98)]
        [InlineData(360, 0.11)]
        public void GokyuzuSaateUyar(double saniye, double frakisyon)
        {
            var envMan = YeniEnvMan();
            Kare(envMan, saniye);
            Assert.Equal(frakisyon, HarmonyLib.Traverse.Create(envMan).Field("m_smoothDayFraction").GetValue<float>(), 2);
            Assert.Equal(frakisyon, envMan.GetDayFraction(), 2);
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(479, true)]
        [InlineData(480, false)]
        [InlineData(-2820, true)]
        public void GeceSaati0ile4Arasi(double saniye, bool gece)
        {
            ZNet.instance.SetNetTime(saniye);
            Assert.Equal(gece, new EnvMan().IsNight());
        }

        [Theory]
        [InlineData(3000)]
        [InlineData(480)]
        public void UykuSabah4eAtlar(double saniye)
        {
            ZNet.instance.SetNetTime(saniye);
            new EnvMan().SkipToMorning();
            Assert.Equal(3360, ZNet.instance.GetTimeSeconds());
        }

        [Fact]
        public void SaatCizilir()
        {
            var envMan = YeniEnvMan();
            var pano = new Rect(1690, 235, 210, 28);
            Assert.Equal($"DrawTexture {pano} {new Color(0.08f, 0.08f, 0.1f, 0.78f)}\nLabel \"14:00  (Gunduz)\" {pano} {new Color(1f, 0.92f, 0.65f)}\n",
                Kare(envMan, 1680));
            Assert.EndsWith($"Label \"02:00  (Gece)\" {pano} {new Color(0.55f, 0.78f, 1f)}\n", Kare(envMan, 240));
            Assert.Empty(Kare(envMan, 1680, EventType.Layout));
            Player.m_localPlayer = null;
            Assert.Empty(Kare(envMan, 1680));
            Player.m_localPlayer = new Player();
            Hud.instance = null;
            Assert.Empty(Kare(envMan, 1680));
            Hud.instance = new Hud();
            // Bir saat arayla iki kare, iki saati de gosterir.
            Assert.Contains("10:30", Kare(envMan, 1260));
            Assert.Contains("11:30", Kare(envMan, 1380));
        }

        [Fact]
        public void AyarlarModuVeSaatiKapatir()
        {
            try
            {
                ClockPlugin.SaatGoster.Value = false;
                var envMan = YeniEnvMan();
                Assert.Empty(Kare(envMan, 1680));

                ClockPlugin.SaatGoster.Value = true;
                ClockPlugin.ModAktif.Value = false;
                // With the mod off, the fresh EnvMan keeps the stub's 1200 s day. 3000 % 1200 =
                // 600 gives a fraction of 0.5, which is not night. SkipToMorning gets 2 * 1200 +
                // 300 = 2700, which is not after 3000, so it adds a day and returns 3900.
                envMan = YeniEnvMan();
                Assert.Empty(Kare(envMan, 3000));
                Assert.Equal(1200, envMan.m_dayLengthSec);
                Assert.Equal(0.5, envMan.GetDayFraction(), 2);
                Assert.False(envMan.IsNight());
                envMan.SkipToMorning();
                Assert.Equal(3900, ZNet.instance.GetTimeSeconds());
            }
            finally
            {
                ClockPlugin.ModAktif.Value = true;
                ClockPlugin.SaatGoster.Value = true;
            }
        }
    }
}
