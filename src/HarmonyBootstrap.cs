/*
 * Applies every Harmony patch in this assembly once, at game startup.
 */
using HarmonyLib;
using Verse;

namespace ZXSimpleHeadScale
{
    [StaticConstructorOnStartup]
    public static class HarmonyBootstrap
    {
        static HarmonyBootstrap()
        {
            new Harmony("zx.simple.headscale").PatchAll();
        }
    }
}
