/*
 * Holds the three head settings that the game saves, clamped to their allowed ranges whenever they
 * are saved or loaded, plus a static copy that the render patches read. The settings object is the
 * edited, stored state. SyncFromSettings copies it into the static fields, so an edit reaches
 * rendering only after that call.
 */
using UnityEngine;
using Verse;

namespace ZXSimpleHeadScale
{
    public class ZXSimpleHeadScaleSettings : ModSettings
    {
        public const float DefaultHeadScaleMultiplier = 1.15f;
        public const float DefaultHeadOffsetX = 0f;
        public const float DefaultHeadOffsetZ = 0f;

        public float headScaleMultiplier = DefaultHeadScaleMultiplier;
        public float headOffsetX = DefaultHeadOffsetX;
        public float headOffsetZ = DefaultHeadOffsetZ;

        public override void ExposeData()
        {
            Scribe_Values.Look(ref headScaleMultiplier, "headScaleMultiplier", DefaultHeadScaleMultiplier);
            Scribe_Values.Look(ref headOffsetX, "headOffsetX", DefaultHeadOffsetX);
            Scribe_Values.Look(ref headOffsetZ, "headOffsetZ", DefaultHeadOffsetZ);

            // Clamping after Look means that a hand-edited saved value outside its range, for
            // example a scale of 3.0, loads as 2.0.
            headScaleMultiplier = Mathf.Clamp(headScaleMultiplier, 0.5f, 2.0f);
            headOffsetX = Mathf.Clamp(headOffsetX, -0.5f, 0.5f);
            headOffsetZ = Mathf.Clamp(headOffsetZ, -0.5f, 0.5f);
        }
    }

    public static class ZXSimpleHeadScaleRuntime
    {
        public static float HeadScaleMultiplier = ZXSimpleHeadScaleSettings.DefaultHeadScaleMultiplier;
        public static float HeadOffsetX = ZXSimpleHeadScaleSettings.DefaultHeadOffsetX;
        public static float HeadOffsetZ = ZXSimpleHeadScaleSettings.DefaultHeadOffsetZ;

        /// <summary>
        /// This is an exact float comparison, so any value other than exactly 1.0, even 1.0001,
        /// turns scaling on.
        /// </summary>
        public static bool EnableScale => HeadScaleMultiplier != 1.0f;

        // 任一轴非零才执行位移。
        public static bool EnableOffset => (HeadOffsetX != 0f) || (HeadOffsetZ != 0f);

        public static void SyncFromSettings(ZXSimpleHeadScaleSettings settings)
        {
            // A null settings object resets the runtime values to the defaults instead of keeping
            // the previous ones.
            if (settings == null)
            {
                HeadScaleMultiplier = ZXSimpleHeadScaleSettings.DefaultHeadScaleMultiplier;
                HeadOffsetX = ZXSimpleHeadScaleSettings.DefaultHeadOffsetX;
                HeadOffsetZ = ZXSimpleHeadScaleSettings.DefaultHeadOffsetZ;
                return;
            }

            HeadScaleMultiplier = settings.headScaleMultiplier;
            HeadOffsetX = settings.headOffsetX;
            HeadOffsetZ = settings.headOffsetZ;
        }
    }
}
