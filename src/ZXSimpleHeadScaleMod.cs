/*
 * Registers the mod's settings page, which has text fields for the head scale and for the two head
 * offsets. The constructor loads the saved settings, copies them to the runtime values and fills
 * one text buffer per field. Each time the page is drawn, typed text is parsed and clamped into
 * the settings. The runtime values are then synced and the settings written, so changes take
 * effect while the window is still open.
 */
using UnityEngine;
using Verse;

namespace ZXSimpleHeadScale
{
    public class ZXSimpleHeadScaleMod : Mod
    {
        public static ZXSimpleHeadScaleSettings Settings;

        /// <summary>
        /// Each buffer holds a field's raw text apart from its float, so partial input such as "-"
        /// or "1." can be typed without being reformatted.
        /// </summary>
        private string headScaleBuffer;
        private string headOffsetXBuffer;
        private string headOffsetZBuffer;

        public ZXSimpleHeadScaleMod(ModContentPack content) : base(content)
        {
            Settings = GetSettings<ZXSimpleHeadScaleSettings>();
            ZXSimpleHeadScaleRuntime.SyncFromSettings(Settings);

            headScaleBuffer = Settings.headScaleMultiplier.ToString("F2");
            headOffsetXBuffer = Settings.headOffsetX.ToString("F3");
            headOffsetZBuffer = Settings.headOffsetZ.ToString("F3");
        }

        public override string SettingsCategory()
        {
            return "BRARORIA Simple Head Scale";
        }

        public override void DoSettingsWindowContents(Rect inRect)
        {
            Listing_Standard listingStandard = new Listing_Standard();
            listingStandard.Begin(inRect);

            DrawFloatField(
                listingStandard.GetRect(Text.LineHeight),
                "ZX_HeadScaleMultiplier".Translate(),
                ref Settings.headScaleMultiplier,
                ref headScaleBuffer,
                0.5f,
                2.0f,
                "F2");

            DrawFloatField(
                listingStandard.GetRect(Text.LineHeight),
                "ZX_HeadOffsetX".Translate(),
                ref Settings.headOffsetX,
                ref headOffsetXBuffer,
                -0.5f,
                0.5f,
                "F3");

            DrawFloatField(
                listingStandard.GetRect(Text.LineHeight),
                "ZX_HeadOffsetZ".Translate(),
                ref Settings.headOffsetZ,
                ref headOffsetZBuffer,
                -0.5f,
                0.5f,
                "F3");

            listingStandard.End();
            // Syncing and writing on every draw of the window makes edits apply to rendering at
            // once.
            ZXSimpleHeadScaleRuntime.SyncFromSettings(Settings);
            Settings.Write();
        }

        private void DrawFloatField(Rect rect, string label, ref float value, ref string buffer, float min, float max, string format)
        {
            Widgets.Label(rect.LeftHalf(), label);
            Rect fieldRect = rect.RightHalf();

            // The label also serves as the control name, so the focus check below needs each field
            // to have a distinct label.
            GUI.SetNextControlName(label);
            string newBuffer = GUI.TextField(fieldRect, buffer ?? value.ToString(format));

            // Text is parsed only when it changed. Unparsable text stays in the buffer and leaves
            // the value as it was. Parsed text is clamped, so 5 with a max of 2.0 becomes 2.0.
            if (newBuffer != buffer)
            {
                buffer = newBuffer;
                if (float.TryParse(buffer, out float parsed))
                {
                    value = Mathf.Clamp(parsed, min, max);
                }
            }

            // Once the field loses focus, its text is replaced by the formatted value, so an entry
            // of 5 shows as 2.00 after clicking away.
            if (GUI.GetNameOfFocusedControl() != label)
            {
                buffer = value.ToString(format);
            }
        }
    }
}
