/*
 * Spreads the nine-tail aura from its holder: every 100 ticks, if the holder is awake, calm, on a
 * map and in a player colony faction, it adds NineTailAura to each other pawn of the same faction
 * within 15 cells and in the same passable room. The aura hediff decides on its own when to go, so
 * this side only adds.
 */
using System.Collections.Generic;
using System.Linq;
using Verse;
using RimWorld;
using UnityEngine;

namespace CalbeRio
{
    public class HediffNineTailPower : HediffWithComps
    {
        int counter = 0;
        public Pawn nineTail;
        public override void ExposeData()
        {
            base.ExposeData();
            Scribe_References.Look<Pawn>(ref this.nineTail, "nineTail", false);
        }
        public override void Notify_PawnDied()
        {
            pawn.health.RemoveHediff(this);
        }
        public override void Tick()
        {
            base.Tick();
            ++counter;
            if (counter < 100) return;
            counter = 0;
            if (pawn.Map == null) return;
            // Sleep is only checked when a job is running, so a pawn without a job counts as
            // awake.
            if (pawn.InAggroMentalState || pawn.CurJob != null && pawn.jobs.curDriver.asleep) return;
            if (pawn.Faction == null) return;
            if (pawn.Faction.def != FactionDefOf.PlayerColony) return;
            // Filtering on the player colony def keeps the scan to colony pawns; the loop still
            // requires the exact same faction.
            IEnumerable<Pawn> pawns = this.pawn.Map.mapPawns.AllPawns.Where(x => x.Faction != null && x.Faction.def == FactionDefOf.PlayerColony);
            foreach (Pawn targetPawn in pawns)
            {
                if (targetPawn.Faction != pawn.Faction) continue;
                if (targetPawn == pawn) continue;
                if (targetPawn.def.defName == "Yokai_NineTail") continue;
                // Pawns that already carry the aura are skipped so it is never added twice.
                if (targetPawn.health.hediffSet.GetFirstHediffOfDef(NineTailDefOf.NineTailAura) is HediffNineTailAura) continue;
                if ((pawn.Position - targetPawn.Position).LengthHorizontal > 15f) continue;
                if (pawn.GetRoom(RegionType.Set_Passable) != targetPawn.GetRoom(RegionType.Set_Passable)) continue;
                targetPawn.health.AddHediff(NineTailDefOf.NineTailAura);
            }
        }
    }
}
