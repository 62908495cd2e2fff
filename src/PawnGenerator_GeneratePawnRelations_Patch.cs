/*
 * Right after a pawn's relations are generated, gives every Yokai_NineTail pawn the NineTailPower
 * hediff on its first NineTails body part; First() throws if the race body has no such part.
 */
using HarmonyLib;
using System.Linq;
using Verse;
using RimWorld;

namespace CalbeRio
{
    [HarmonyPatch(typeof(PawnGenerator), "GeneratePawnRelations")]
    public static class PawnGenerator_GeneratePawnRelations_Patch
    {
        [HarmonyPostfix]
        static void EnchantNineTail(Pawn pawn, ref PawnGenerationRequest request)
        {
            if (pawn.def.defName != "Yokai_NineTail") return;
            BodyPartRecord nineTailBodyPart = pawn.RaceProps.body.AllParts.Where(x => x.def == NineTailDefOf.NineTails).First();
            pawn.health.AddHediff(NineTailDefOf.NineTailPower, nineTailBodyPart);
        }
    }
}
