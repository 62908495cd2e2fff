// A plain stand-in for the game: only what the mod calls, and a Host that loads and runs a mod.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using RimWorld;
using UnityEngine;

namespace UnityEngine
{
    public static class Mathf { public static float Sqrt(float f) => MathF.Sqrt(f); }
}

namespace RimWorld
{
    public class DefOfAttribute : Attribute { }
    public class FactionDef : Verse.Def { }
    public static class FactionDefOf { public static FactionDef PlayerColony = new(); }
    public class Faction { public FactionDef def; }
}

namespace Verse
{
    public class StaticConstructorOnStartupAttribute : Attribute { }
    public class Def { public string defName, label; }
    public class BodyPartDef : Def { }
    public class HediffDef : Def { public Type hediffClass; }
    public class ThingDef : Def { public RaceProperties race; }
    public class PawnKindDef : Def { public ThingDef race; }
    public class RaceProperties { public BodyDef body; }
    public class BodyDef : Def
    {
        public BodyPartRecord corePart;
        public IEnumerable<BodyPartRecord> AllParts => Below(corePart);
        static IEnumerable<BodyPartRecord> Below(BodyPartRecord part) => part.parts.SelectMany(Below).Prepend(part);
    }
    public class BodyPartRecord { public BodyPartDef def; public List<BodyPartRecord> parts = new(); }
    public struct IntVec3
    {
        public int x, z;
        public static IntVec3 operator -(IntVec3 a, IntVec3 b) => new() { x = a.x - b.x, z = a.z - b.z };
        public float LengthHorizontal => Mathf.Sqrt(x * x + z * z);
    }
    public enum RegionType { Set_Passable }
    public class Room { }
    public class Job { }
    public class JobDriver { public bool asleep; }
    public class Pawn_JobTracker { public Job curJob; public JobDriver curDriver; }
    public class Pawn
    {
        public ThingDef def;
        public Faction Faction;
        public Map Map;
        public IntVec3 Position;
        public Room room;
        public bool InAggroMentalState;
        public Pawn_HealthTracker health;
        public Pawn_JobTracker jobs = new();
        public Job CurJob => jobs.curJob;
        public RaceProperties RaceProps => def.race;
        /// <summary>
        /// Ignores the region type and returns the assigned room field, unlike the game, which
        /// finds the room from the pawn's position on its map.
        /// </summary>
        public Room GetRoom(RegionType type) => room;
        /// <summary>
        /// Only notifies each hediff of death; the game's Kill also marks the pawn dead, among
        /// other steps.
        /// </summary>
        public void Kill() => health.hediffSet.ToList().ForEach(h => h.Notify_PawnDied());
    }
    public class Pawn_HealthTracker
    {
        public Pawn pawn;
        public HediffSet hediffSet = new();
        public void AddHediff(HediffDef def, BodyPartRecord part = null)
        {
            var hediff = (HediffWithComps)Activator.CreateInstance(def.hediffClass);
            hediff.def = def;
            hediff.pawn = pawn;
            hediff.Part = part;
            hediffSet.Add(hediff);
        }
        public void RemoveHediff(HediffWithComps hediff) => hediffSet.Remove(hediff);
    }
    public class HediffSet : List<HediffWithComps> { public HediffWithComps GetFirstHediffOfDef(HediffDef def) => Find(h => h.def == def); }
    public class HediffWithComps
    {
        public HediffDef def;
        public Pawn pawn;
        public BodyPartRecord Part;
        public virtual void Tick() { }
        public virtual void Notify_PawnDied() { }
        public virtual void ExposeData() { }
    }
    public class MapPawns { public List<Pawn> AllPawns = new(); }
    public class Map
    {
        public MapPawns mapPawns = new();
        public void Tick() => mapPawns.AllPawns.SelectMany(p => p.health.hediffSet).ToList().ForEach(h => h.Tick());
    }
    public struct PawnGenerationRequest { }
    public static class PawnGenerator
    {
        public static Pawn GeneratePawn(PawnKindDef kind, Faction faction, Map map, int x, int z, Room room)
        {
            var pawn = new Pawn { def = kind.race, Faction = faction, Map = map, Position = new() { x = x, z = z }, room = room };
            pawn.health = new() { pawn = pawn };
            PawnGenerationRequest request = default;
            GeneratePawnRelations(pawn, ref request);
            map.mapPawns.AllPawns.Add(pawn);
            return pawn;
        }
        /// <summary>
        /// The body is empty here, so no relations are generated, unlike the game's method of the
        /// same name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void GeneratePawnRelations(Pawn pawn, ref PawnGenerationRequest request) { }
    }
    public static class Scribe_References
    {
        public static bool loading;
        static Dictionary<string, object> saved = new();
        /// <summary>
        /// Ignores saveDestroyedThings and keeps references in memory by label, reading them back
        /// at once when loading, unlike the game, which writes them to the save and resolves them
        /// in a later pass.
        /// </summary>
        public static void Look<T>(ref T refee, string label, bool saveDestroyedThings)
        {
            if (loading) refee = (T)saved[label];
            else saved[label] = refee;
        }
    }
    public static class Host
    {
        static List<Def> defs = new();
        static List<Type> types;
        public static void LoadMod(string folder)
        {
            types = Directory.GetFiles(folder + "/Assemblies", "*.dll").SelectMany(file => Assembly.LoadFrom(file).GetTypes()).ToList();
            foreach (XElement element in Directory.GetFiles(folder + "/Defs", "*.xml").SelectMany(file => XElement.Load(file).Elements())) defs.Add((Def)Read(element, Type.GetType("Verse." + element.Name)));
            foreach (FieldInfo field in types.Where(t => t.IsDefined(typeof(DefOfAttribute))).SelectMany(t => t.GetFields())) field.SetValue(null, Named(field.Name, field.FieldType));
            foreach (Type type in types.Where(t => t.IsDefined(typeof(StaticConstructorOnStartupAttribute)))) RuntimeHelpers.RunClassConstructor(type.TypeHandle);
        }
        static object Read(XElement element, Type type)
        {
            string text = element.Value;
            if (type == typeof(string)) return text;
            if (type == typeof(Type)) return types.Find(t => t.FullName == text);
            if (!element.HasElements) return Named(text, type);
            object value = Activator.CreateInstance(type);
            foreach (XElement child in element.Elements())
            {
                FieldInfo field = type.GetField(child.Name.LocalName);
                if (value is IList list) list.Add(Read(child, type.GetGenericArguments()[0]));
                else field.SetValue(value, Read(child, field.FieldType));
            }
            return value;
        }
        static Def Named(string name, Type type) => defs.FirstOrDefault(d => d.defName == name && type.IsInstanceOfType(d));
        public static PawnKindDef Kind(string name) => (PawnKindDef)Named(name, typeof(PawnKindDef)) ?? new() { race = new() { defName = name } };
        static void Main()
        {
            LoadMod(".");
            Map map = new();
            Faction colony = new() { def = FactionDefOf.PlayerColony };
            Room room = new();
            foreach (var (kind, x) in new[] { ("Yokai_NineTail", 0), ("Human", 15), ("Human", 16) }) PawnGenerator.GeneratePawn(Kind(kind), colony, map, x, 0, room);
            for (int tick = 0; tick < 100; tick++) map.Tick();
            foreach (Pawn pawn in map.mapPawns.AllPawns) Console.WriteLine($"{pawn.def.defName} ({pawn.Position.x}, {pawn.Position.z}): {string.Join(", ", pawn.health.hediffSet.Select(h => h.def.label))}");
        }
    }
}
