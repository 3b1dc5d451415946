// Stand-in for HarmonyX's Harmony.PatchAll(Type), handed on to Lib.Harmony, which patches for real.
using System;

namespace HarmonyLib
{
    public static class HarmonyXExtensions
    {
        public static void PatchAll(this Harmony harmony, Type type) => harmony.CreateClassProcessor(type).Patch();
    }
}
