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
            Directory.CreateDirectory("BepInEx/config");
            File.WriteAllText("BepInEx/config/com.dorvovik.clock48.cfg", "[Arayuz]\nSaatGoster = false\n");
            ZNet.instance = new ZNet();
            Player.m_localPlayer = new Player();
            Hud.instance = new Hud();
            eklenti = new ClockPlugin();
            eklenti.SendMessage("Awake");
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
            var envMan = new EnvMan();
            envMan.SendMessage("Awake");
            Assert.Equal(2880, envMan.m_dayLengthSec);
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
            var eski = Console.Out;
            var cizilen = new StringWriter();
            Console.SetOut(cizilen);
            eklenti.SendMessage("OnGUI");
            Console.SetOut(eski);
            return cizilen.ToString();
        }

        [Fact]
        public void SaatCizilir()
        {
            var envMan = YeniEnvMan();
            Assert.Contains("10:30", Kare(envMan, 1260));
            Assert.Contains("11:30", Kare(envMan, 1380));
        }
    }
}
