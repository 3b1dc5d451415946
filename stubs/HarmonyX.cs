// Stand-in for HarmonyX's Harmony.PatchAll(Type), which BepInEx ships and no registry serves.
// Lib.Harmony does the patching: its class processor applies the [HarmonyPatch] methods of that one class.
using System;

namespace HarmonyLib
{
    public static class HarmonyXExtensions
    {
        public static void PatchAll(this Harmony harmony, Type type) => harmony.CreateClassProcessor(type).Patch();
    }
}
