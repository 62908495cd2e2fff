/*
 * At game startup, applies every Harmony patch attribute found in this assembly.
 */
using HarmonyLib;
using System.Reflection;
using Verse;

namespace CalbeRio
{
    [StaticConstructorOnStartup]
    internal class Main
    {
        static Main()
        {
            var harmony = new Harmony("com.github.harmony.rimworld.mod.example");
            harmony.PatchAll(Assembly.GetExecutingAssembly());
        }
    }
}
