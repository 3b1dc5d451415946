using System.IO;
using System.Linq;
using Dorvovik_Core;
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
    }
}
