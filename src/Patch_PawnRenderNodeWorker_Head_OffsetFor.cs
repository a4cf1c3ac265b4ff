/*
 * Adds the configured X and Z offsets to the head position that the original OffsetFor computed,
 * for human pawns only. For other pawns, or when both offsets are zero, the result is unchanged.
 */
using HarmonyLib;
using UnityEngine;
using Verse;
using RimWorld;

namespace ZXSimpleHeadScale
{
    [HarmonyPatch(typeof(PawnRenderNodeWorker_Head), nameof(PawnRenderNodeWorker_Head.OffsetFor))]
    public static class Patch_PawnRenderNodeWorker_Head_OffsetFor
    {
        public static void Postfix(PawnRenderNode node, PawnDrawParms parms, ref Vector3 __result)
        {
            if (!ZXSimpleHeadScaleRuntime.EnableOffset)
            {
                return;
            }

            Pawn pawn = parms.pawn;
            if (pawn == null || pawn.def != ThingDefOf.Human)
            {
                return;
            }

            // 水平偏移：不改 y，不影响 Z 轴渲染优先级。
            __result.x += ZXSimpleHeadScaleRuntime.HeadOffsetX;
            __result.z += ZXSimpleHeadScaleRuntime.HeadOffsetZ;
        }
    }
}
