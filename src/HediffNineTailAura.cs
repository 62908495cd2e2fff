/*
 * Keeps a pawn's nine-tail aura only while an eligible NineTailPower holder is nearby: every 100
 * ticks it scans the map for holders and removes itself if none is within 15 cells, in the same
 * passable room, awake and not in an aggressive mental state. The aura is also dropped on death.
 */
using System.Collections.Generic;
using System.Linq;
using Verse;
using RimWorld;
using UnityEngine;

namespace CalbeRio
{
    public class HediffNineTailAura : HediffWithComps
    {
        int counter = 0;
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
            // Off any map the check is skipped, so the aura stays until the pawn returns to a map.
            if (pawn.Map == null) return;
            IEnumerable<Pawn> pawns = pawn.Map.mapPawns.AllPawns.Where(x => x.health.hediffSet.GetFirstHediffOfDef(NineTailDefOf.NineTailPower) != null);
            bool holderFound = false;
            foreach (Pawn targetPawn in pawns)
            {
                if ((pawn.Position - targetPawn.Position).LengthHorizontal > 15f) continue;
                if (pawn.GetRoom(RegionType.Set_Passable) != targetPawn.GetRoom(RegionType.Set_Passable)) continue;
                if (targetPawn.CurJob != null && targetPawn.jobs.curDriver.asleep) continue;
                if (targetPawn.InAggroMentalState) continue;
                holderFound = true;
                break;
            }
            if (!holderFound)
            {
                pawn.health.RemoveHediff(this);
            }
        }
    }
}
