/*
 * The game fills these fields at startup with the defs whose names match, for use by the hediffs
 * and patch.
 */
using RimWorld;
using Verse;

namespace CalbeRio
{
    [DefOf]
    public static class NineTailDefOf
    {
        public static BodyPartDef NineTails;
        public static HediffDef NineTailPower;
        public static PawnKindDef Yokai_NineTail;
        public static HediffDef NineTailAura;
    }
}
