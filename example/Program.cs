/*
 * Does the game's part: loads the mod from the repository root and shows its settings page, types
 * the arguments (scale, X offset, Z offset) into its fields, clicks away and shows it for two
 * frames, then draws a human's head, a human's other node and another race's head.
 */
using System;
using System.IO;
using RimWorld;
using UnityEngine;
using Verse;
using ZXSimpleHeadScale;

string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
Mod mod = LoadedModManager.LoadMod(root, typeof(ZXSimpleHeadScaleMod).Assembly)[0];
Console.WriteLine("Settings page: " + mod.SettingsCategory());
Rect window = new Rect(0f, 0f, 600f, 400f);
mod.DoSettingsWindowContents(window);

if (args.Length > 0)
{
    string[] keys = { "ZX_HeadScaleMultiplier", "ZX_HeadOffsetX", "ZX_HeadOffsetZ" };
    for (int i = 0; i < args.Length && i < keys.Length; i++)
    {
        GUI.Type(keys[i].Translate(), args[i]);
    }

    GUI.FocusControl("");
    Console.WriteLine("Typed \"" + string.Join(" ", args) + "\" and clicked away:");
    mod.DoSettingsWindowContents(window);
    Console.WriteLine("Next frame:");
    mod.DoSettingsWindowContents(window);
}

PawnDrawParms human = new PawnDrawParms { pawn = new Pawn { def = ThingDefOf.Human } };
PawnDrawParms otherRace = new PawnDrawParms { pawn = new Pawn { def = new ThingDef() } };
PawnRenderNodeWorker_Head headWorker = new PawnRenderNodeWorker_Head();
PawnRenderNode_Head head = new PawnRenderNode_Head();
Console.WriteLine("ScaleFor, human head:        " + headWorker.ScaleFor(head, human));
Console.WriteLine("ScaleFor, human body:        " + new PawnRenderNodeWorker().ScaleFor(new PawnRenderNode(), human));
Console.WriteLine("ScaleFor, other race's head: " + headWorker.ScaleFor(head, otherRace));
Console.WriteLine("OffsetFor, human head:       " + headWorker.OffsetFor(head, human));
Console.WriteLine("OffsetFor, other race's head:" + headWorker.OffsetFor(head, otherRace));
