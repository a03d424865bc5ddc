/*
 * Draws from a seeded RandomList without returns until nothing is left. It then fills a
 * ListKeyValue in UniquePairs mode, which accepts a repeated key with a new value but refuses an
 * existing pair.
 */
using System;
using QuariLix.Collections;

namespace CollectionsExample
{
    /// <summary>Draws from a RandomList and keeps pairs in a ListKeyValue.</summary>
    class Program
    {
        static void Main()
        {
            // Seed 42 fixes the draw order between runs.
            var kolory = new RandomList<string>(new[] { "red", "green", "blue" }, DrawingType.DrawingWithNoReturns, 42);
            while (kolory.DrawingLeftCount > 0)
                Console.WriteLine("drawn: " + kolory.GetNextElement());

            var obszary = new ListKeyValue<string, string>(UniquenessMode.UniquePairs);
            obszary.Add("scena1", "przycisk");
            obszary.Add("scena1", "obrazek");
            obszary.Add("scena2", "przycisk");
            try
            {
                // Same pair as an earlier Add, so UniquePairs refuses it with ArgumentException.
                obszary.Add("scena1", "obrazek");
            }
            catch (ArgumentException e)
            {
                Console.WriteLine("refused: " + e.Message);
            }
            Console.WriteLine("scena1: " + string.Join(", ", obszary.GetValues("scena1")));
        }
    }
}
