/*
 * Stands in for the game's RimWorld namespace: the defs that the mod names.
 */
using Verse;

namespace RimWorld
{
    public static class ThingDefOf
    {
        public static ThingDef Human = new ThingDef();
    }
}
