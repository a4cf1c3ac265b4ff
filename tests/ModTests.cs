/*
 * Checks the mod end to end against the stubs. Each test loads it from the repository root through
 * LoadedModManager, which builds the Mod subclass and runs the class constructors of its startup
 * types. The tests then check the Harmony patches, what ScaleFor and OffsetFor return, the saved
 * settings file and the text the settings page prints. The settings object and
 * ZXSimpleHeadScaleRuntime are static, so each load replaces what the previous test left, and a
 * test that needs a saved file to survive passes the same folder to Load twice.
 */
using System;
using System.IO;
using System.Linq;
using HarmonyLib;
using RimWorld;
using UnityEngine;
using Verse;
using Xunit;
using ZXSimpleHeadScale;

// Patches and runtime values are process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModTests
{
    private static readonly PawnRenderNodeWorker_Head HeadWorker = new PawnRenderNodeWorker_Head();
    private static readonly PawnRenderNode_Head Head = new PawnRenderNode_Head();
    private static readonly PawnDrawParms Human = new PawnDrawParms { pawn = new Pawn { def = ThingDefOf.Human } };
    private static readonly PawnDrawParms OtherRace = new PawnDrawParms { pawn = new Pawn { def = new ThingDef() } };

    private static ZXSimpleHeadScaleSettings Settings => ZXSimpleHeadScaleMod.Settings;

    private static Mod Load(string configFolder = null)
    {
        // Without a folder, each call gets a fresh empty one, so no saved file is found and the
        // settings start at their defaults.
        GenFilePaths.ConfigFolderPath = configFolder ?? Directory.CreateTempSubdirectory().FullName;
        return LoadedModManager.LoadMod(Path.Combine(AppContext.BaseDirectory, "../../../.."), typeof(ZXSimpleHeadScaleMod).Assembly).Single();
    }

    private static Mod LoadWith(float scale, float offsetX, float offsetZ)
    {
        Mod mod = Load();
        Settings.headScaleMultiplier = scale;
        Settings.headOffsetX = offsetX;
        Settings.headOffsetZ = offsetZ;
        // Setting the fields alone is not enough: the render checks below pass only after this
        // copies them into ZXSimpleHeadScaleRuntime.
        ZXSimpleHeadScaleRuntime.SyncFromSettings(Settings);
        return mod;
    }

    private static string Draw(Mod mod)
    {
        TextWriter console = Console.Out;
        StringWriter screen = new StringWriter();
        Console.SetOut(screen);
        // The stub GUI prints its controls to standard output, so redirecting it captures the page
        // as text.
        mod.DoSettingsWindowContents(new Rect(0f, 0f, 600f, 400f));
        Console.SetOut(console);
        return screen.ToString();
    }

    [Fact]
    public void LoadingTheModAppliesBothPatchesUnderItsId()
    {
        Load();

        Assert.Contains("zx.simple.headscale", Harmony.GetPatchInfo(AccessTools.Method(typeof(PawnRenderNodeWorker), "ScaleFor")).Owners);
        Assert.Contains("zx.simple.headscale", Harmony.GetPatchInfo(AccessTools.Method(typeof(PawnRenderNodeWorker_Head), "OffsetFor")).Owners);
    }

    [Fact]
    public void ScaleForScalesXAndZOfAHumansHeadAlone()
    {
        LoadWith(1.5f, 0f, 0f);

        // With 1.5, x and z of the plain (1, 1, 1) are multiplied and y stays 1, giving (1.5, 1,
        // 1.5).
        Assert.Equal(new Vector3(1.5f, 1f, 1.5f), HeadWorker.ScaleFor(Head, Human));
        Assert.Equal(new Vector3(1f, 1f, 1f), new PawnRenderNodeWorker().ScaleFor(new PawnRenderNode(), Human));
        Assert.Equal(new Vector3(1f, 1f, 1f), HeadWorker.ScaleFor(Head, OtherRace));
    }

    [Fact]
    public void OffsetForAddsXAndZToAHumansHeadAlone()
    {
        LoadWith(1.15f, 0.1f, -0.05f);

        Assert.Equal(new Vector3(0.1f, 0f, -0.05f), HeadWorker.OffsetFor(Head, Human));
        Assert.Equal(new Vector3(0f, 0f, 0f), HeadWorker.OffsetFor(Head, OtherRace));
        // Default parameters carry a null pawn, and the offset stays zero.
        Assert.Equal(new Vector3(0f, 0f, 0f), HeadWorker.OffsetFor(Head, new PawnDrawParms()));
    }

    [Fact]
    public void WrittenSettingsLoadBackNoSavedFileGivesTheDefaultsAndNullResetsThem()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        LoadWith(0.8f, 0.3f, 0.3f);
        Load(folder);
        // Loading from an empty folder replaces the 0.8 and 0.3 set just before with the defaults,
        // so loading also refreshes the runtime values.
        Assert.Equal(1.15f, ZXSimpleHeadScaleRuntime.HeadScaleMultiplier);
        Assert.Equal(0f, ZXSimpleHeadScaleRuntime.HeadOffsetX);

        Settings.headScaleMultiplier = 1.7f;
        Settings.headOffsetX = -0.25f;
        Settings.Write();
        Load(folder);

        Assert.Equal(1.7f, ZXSimpleHeadScaleRuntime.HeadScaleMultiplier);
        Assert.Equal(-0.25f, ZXSimpleHeadScaleRuntime.HeadOffsetX);

        // With null settings, the runtime values fall back to the defaults rather than keeping 1.7
        // and -0.25.
        ZXSimpleHeadScaleRuntime.SyncFromSettings(null);
        Assert.Equal(1.15f, ZXSimpleHeadScaleRuntime.HeadScaleMultiplier);
        Assert.Equal(0f, ZXSimpleHeadScaleRuntime.HeadOffsetX);
    }

    [Fact]
    public void AnOutOfRangeSavedScaleLoadsClamped()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Load(folder);
        Settings.Write();
        string file = Directory.GetFiles(folder).Single();
        // Finds the default written with the "R" format as 1.15; 3.0 lies above the allowed
        // maximum of 2, so loading gives 2.
        File.WriteAllText(file, File.ReadAllText(file).Replace(">1.15<", ">3.0<"));

        Load(folder);

        Assert.Equal(2f, Settings.headScaleMultiplier);
    }

    [Fact]
    public void TypedScaleIsClampedShownFormattedAndReachesRenderingAndTheFile()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Mod mod = Load(folder);
        Assert.Equal("BRARORIA Simple Head Scale", mod.SettingsCategory());
        // The scale is shown with two decimals and the offsets with three.
        Assert.Matches(@"Head scale multiplier +\[1\.15\]\s+Head offset X +\[0\.000\]\s+Head offset Z +\[0\.000\]", Draw(mod));

        GUI.Type("Head scale multiplier", "5");
        // Moving focus away lets the next draw take the queued "5", clamp it to 2 and save it; the
        // reload below reads that 2 back from the file.
        GUI.FocusControl("");
        Draw(mod);

        Assert.Equal(new Vector3(2f, 1f, 2f), HeadWorker.ScaleFor(Head, Human));
        Assert.Contains("[2.00]", Draw(mod));
        Load(folder);
        Assert.Equal(2f, Settings.headScaleMultiplier);
    }

    [Fact]
    public void UnparsableTextStaysInTheFocusedFieldAndLeavesTheValue()
    {
        Mod mod = LoadWith(1.15f, 0.1f, 0f);

        GUI.Type("Head offset X", "abc");
        Draw(mod);

        // The stub hands typed text over only on the first draw, so "abc" on this second draw is
        // text the mod keeps while the field stays focused.
        Assert.Contains("[abc]", Draw(mod));
        Assert.Equal(0.1f, Settings.headOffsetX);
    }
}
