// Stand-in for Dorvovik Core (com.dorvovik.core), the maker's core plug-in, which can't be had here.
// It keeps the settings that plug-ins register: the rows of the core's settings menu.
using System.Collections.Generic;
using BepInEx.Configuration;

namespace Dorvovik_Core
{
    public class CorePlugin
    {
        public static readonly List<(string kategori, string ad, string aciklama, ConfigEntry<bool> ayar)> Ayarlar = new();

        public static void AyarEkle(string kategori, string ad, string aciklama, ConfigEntry<bool> ayar) =>
            Ayarlar.Add((kategori, ad, aciklama, ayar));
    }
}
