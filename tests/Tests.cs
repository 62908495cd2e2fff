/*
 * Exercises the mod's nine-tail pawn kind through the stub host. A shared static constructor loads
 * the mod once, and Make spawns pawns at a chosen cell, room and faction on a given map. Each test
 * advances the map tick by tick and checks which hediffs pawns hold: the starting power, the aura
 * it grants, the aura's loss, removal on death and save/load.
 */
using System;
using RimWorld;
using Verse;
using Xunit;

public class Tests
{
    static Faction colony = new() { def = FactionDefOf.PlayerColony };
    static Room room = new();
    /// <summary>
    /// Runs before the first Make, so def fields and startup constructors are set up; the path
    /// climbs four folders from the build output.
    /// </summary>
    static Tests() => Host.LoadMod(AppContext.BaseDirectory + "../../../..");
    static Pawn Make(Map map, string kind, int x = 0, int z = 0, Room at = null, Faction faction = null) => PawnGenerator.GeneratePawn(Host.Kind(kind), faction ?? colony, map, x, z, at ?? room);
    [Fact]
    public void NineTailIsBornWithPowerOnItsTails()
    {
        HediffWithComps power = Assert.Single(Make(new(), "Yokai_NineTail").health.hediffSet);
        Assert.Equal(("NineTailPower", "NineTails"), (power.def.defName, power.Part.def.defName));
    }
    [Fact]
    public void PowerLendsAuraEvery100TicksToNearColonistsInItsRoom()
    {
        Map map = new();
        Make(map, "Yokai_NineTail");
        Pawn near = Make(map, "Human", 9, 12);
        // The Human at (9, 12) is exactly 15 cells away; these are about 15.8 away, in another
        // room, or in a separate Faction object with an equal def.
        Pawn[] others = { Make(map, "Human", 9, 13), Make(map, "Human", 1, 0, new()), Make(map, "Human", 1, 0, room, new() { def = colony.def }) };
        // Starts at 1, so only 99 ticks pass before the check.
        for (int i = 1; i < 100; i++) map.Tick();
        Assert.Empty(near.health.hediffSet);
        map.Tick();
        Assert.Single(near.health.hediffSet);
        Assert.All(others, pawn => Assert.Empty(pawn.health.hediffSet));
    }
    [Fact]
    public void AuraNeedsAnAwakeCalmHolderNearby()
    {
        // Each spoiler breaks one condition: asleep, aggro mental state, dead, 16 cells away at x
        // = -1, or another room.
        foreach (Action<Pawn> spoil in new Action<Pawn>[] { p => p.jobs = new() { curJob = new(), curDriver = new() { asleep = true } }, p => p.InAggroMentalState = true, p => p.Kill(), p => p.Position = new() { x = -1 }, p => p.room = new() })
        {
            Map map = new();
            Pawn nineTail = Make(map, "Yokai_NineTail"), near = Make(map, "Human", 15);
            for (int i = 0; i < 200; i++) map.Tick();
            Assert.Single(near.health.hediffSet);
            spoil(nineTail);
            for (int i = 0; i < 200; i++) map.Tick();
            Assert.Empty(near.health.hediffSet);
        }
    }
    [Fact]
    public void BothHediffsLeaveOnDeath()
    {
        Map map = new();
        Pawn nineTail = Make(map, "Yokai_NineTail"), near = Make(map, "Human", 1);
        for (int i = 0; i < 100; i++) map.Tick();
        nineTail.Kill();
        near.Kill();
        Assert.Empty(nineTail.health.hediffSet);
        Assert.Empty(near.health.hediffSet);
    }
    [Fact]
    public void PowerSavesAndLoadsItsNineTail()
    {
        dynamic saved = Make(new(), "Yokai_NineTail").health.hediffSet[0], loaded = Activator.CreateInstance(saved.GetType());
        saved.nineTail = saved.pawn;
        saved.ExposeData();
        Scribe_References.loading = true;
        loaded.ExposeData();
        Assert.Same(saved.pawn, loaded.nineTail);
    }
}
