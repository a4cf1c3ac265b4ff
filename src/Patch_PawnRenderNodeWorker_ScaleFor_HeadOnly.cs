/*
 * Multiplies the scale that the game computes for a render node by the configured factor, for head
 * nodes of human pawns only. ScaleFor is patched on the base worker, so the node type check
 * filters out every other node.
 */
using HarmonyLib;
using UnityEngine;
using Verse;
using RimWorld;

namespace ZXSimpleHeadScale
{
    [HarmonyPatch(typeof(PawnRenderNodeWorker), nameof(PawnRenderNodeWorker.ScaleFor))]
    public static class Patch_PawnRenderNodeWorker_ScaleFor_HeadOnly
    {
        public static void Postfix(PawnRenderNode node, PawnDrawParms parms, ref Vector3 __result)
        {
            if (!ZXSimpleHeadScaleRuntime.EnableScale)
            {
                return;
            }

            if (!(node is PawnRenderNode_Head))
            {
                return;
            }

            Pawn pawn = parms.pawn;
            if (pawn == null || pawn.def != ThingDefOf.Human)
            {
                return;
            }

            float multiplier = ZXSimpleHeadScaleRuntime.HeadScaleMultiplier;
            // Y is left alone, so a factor of 1.15 turns a scale of (1,1,1) into (1.15,1,1.15).
            __result.x *= multiplier;
            __result.z *= multiplier;
        }
    }
}
