/*
 * Stands in for the game's Verse namespace: loading a mod, its settings file, the settings
 * window's layout and widgets, and the pawn render types that the mod patches. The renderer is
 * not rebuilt: the render workers return plain values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using UnityEngine;

namespace Verse
{
    public class StaticConstructorOnStartupAttribute : Attribute { }

    public class ModContentPack
    {
        public readonly string RootDir;

        public ModContentPack(string rootDir) => RootDir = rootDir;
    }

    /// <summary>The game's part of loading a mod from its folder and its assembly.</summary>
    public static class LoadedModManager
    {
        public static List<Mod> LoadMod(string rootDir, Assembly assembly)
        {
            ModContentPack content = new ModContentPack(rootDir);
            string keyed = Path.Combine(content.RootDir, "Languages", "English", "Keyed");
            foreach (XElement entry in Directory.GetFiles(keyed, "*.xml").SelectMany(file => XDocument.Load(file).Root.Elements()))
            {
                Translator.Keyed[entry.Name.LocalName] = entry.Value;
            }

            Type[] types = assembly.GetTypes();
            List<Mod> mods = types.Where(type => type.IsSubclassOf(typeof(Mod)))
                .Select(type => (Mod)Activator.CreateInstance(type, content)).ToList();
            foreach (Type type in types.Where(type => type.IsDefined(typeof(StaticConstructorOnStartupAttribute))))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }

            return mods;
        }
    }

    public static class GenFilePaths
    {
        /// <summary>Where mod settings are saved: a host or a test sets a folder of its own.</summary>
        public static string ConfigFolderPath = Path.Combine(AppContext.BaseDirectory, "Config");
    }

    public abstract class Mod
    {
        private ModSettings modSettings;

        /// <summary>
        /// Ignores content, unlike the game's Mod, which keeps it as its Content.
        /// </summary>
        public Mod(ModContentPack content) { }

        public T GetSettings<T>() where T : ModSettings, new()
        {
            if (modSettings == null)
            {
                modSettings = new T { FilePath = Path.Combine(GenFilePaths.ConfigFolderPath, "Mod_" + GetType().Name + "_" + typeof(T).Name + ".xml") };
                if (File.Exists(modSettings.FilePath))
                {
                    Scribe_Values.CurNode = XDocument.Load(modSettings.FilePath).Root;
                    Scribe_Values.Loading = true;
                    modSettings.ExposeData();
                }
            }

            return (T)modSettings;
        }

        public virtual string SettingsCategory() => "";

        public virtual void DoSettingsWindowContents(Rect inRect) { }
    }

    public abstract class ModSettings
    {
        internal string FilePath;

        public virtual void ExposeData() { }

        public void Write()
        {
            Scribe_Values.CurNode = new XElement("SettingsBlock");
            Scribe_Values.Loading = false;
            ExposeData();
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            new XDocument(Scribe_Values.CurNode).Save(FilePath);
        }
    }

    public static class Scribe_Values
    {
        internal static XElement CurNode;
        internal static bool Loading;

        /// <summary>
        /// Always writes the value, unlike the game's Scribe_Values.Look, which leaves out a value
        /// equal to its default unless forced; a saved file here therefore holds defaults such as
        /// 1.15.
        /// </summary>
        public static void Look(ref float value, string label, float defaultValue)
        {
            if (!Loading)
            {
                CurNode.Add(new XElement(label, value.ToString("R", CultureInfo.InvariantCulture)));
                return;
            }

            XElement element = CurNode.Element(label);
            value = element == null ? defaultValue : float.Parse(element.Value, CultureInfo.InvariantCulture);
        }
    }

    public static class Translator
    {
        internal static readonly Dictionary<string, string> Keyed = new Dictionary<string, string>();

        public static string Translate(this string key) => Keyed.TryGetValue(key, out string text) ? text : key;
    }

    public static class Text
    {
        /// <summary>
        /// Fixed here; in the game the line height depends on the current font.
        /// </summary>
        public static float LineHeight => 22f;
    }

    public static class GenUI
    {
        public static Rect LeftHalf(this Rect rect) => new Rect(rect.x, rect.y, rect.width / 2f, rect.height);

        public static Rect RightHalf(this Rect rect) => new Rect(rect.x + rect.width / 2f, rect.y, rect.width / 2f, rect.height);
    }

    public class Listing_Standard
    {
        private Rect listingRect;
        private float curY;

        public void Begin(Rect rect) => (listingRect, curY) = (rect, 0f);

        // The next row, two pixels below the last.
        public Rect GetRect(float height)
        {
            Rect rect = new Rect(listingRect.x, listingRect.y + curY, listingRect.width, height);
            curY += height + 2f;
            return rect;
        }

        public void End() { }
    }

    public static class Widgets
    {
        // Ten pixels a character, so that the control to its right follows on the row.
        public static void Label(Rect rect, string label) => Console.Write(label.PadRight((int)(rect.width / 10f)));
    }

    public class ThingDef { }

    public class Pawn
    {
        public ThingDef def;
    }

    public struct PawnDrawParms
    {
        public Pawn pawn;
    }

    public class PawnRenderNode { }

    public class PawnRenderNode_Head : PawnRenderNode { }

    public class PawnRenderNodeWorker
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual Vector3 ScaleFor(PawnRenderNode node, PawnDrawParms parms) => new Vector3(1f, 1f, 1f);
    }

    public class PawnRenderNodeWorker_Head : PawnRenderNodeWorker
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Vector3 OffsetFor(PawnRenderNode node, PawnDrawParms parms) => new Vector3(0f, 0f, 0f);
    }
}
