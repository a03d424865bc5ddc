/*
 * Holds a copy of the given values and hands them out one at a time through GetNextElement, in the
 * mode fixed at construction. A list of still-available positions drives the modes. Sequential and
 * no-return draws remove positions as they go, while with-returns and selected-value draws leave
 * it untouched. A seed makes random draws repeatable.
 */
using System;
using System.Collections.Generic;

namespace QuariLix.Collections
{
    public class RandomList<T>
    {
        Random r;
        public readonly int Count = -1;
        List<T> values;
        /// <summary>
        /// Positions not yet drawn, starting as 0..Count-1; removing an entry is what marks a value
        /// as used.
        /// </summary>
        List<int> indicies;
        public int DrawingLeftCount
        {
            get
            {
                if (drawingType == DrawingType.DrawingWithReturns)
                {
                    // With returns nothing is used up, so -1 signals an unlimited supply.
                    return -1;
                }
                else
                {
                    return indicies.Count;
                }
            }
        }
        public int? SelectedIndex { get; set; }
        DrawingType drawingType;
        public RandomList(IEnumerable<T> values, DrawingType drawingType = DrawingType.DrawingWithNoReturns, int? seed = null)
        {
            if (seed != null)
            {
                r = new Random(seed.Value);
            }
            else
            {
                r = new Random();
            }
            SelectedIndex = null;
            if (values == null)
            {
                throw new NoValuesProvidedException("No values provided");
            }
            // Copies the input, so later changes to the caller's collection do not affect draws.
            this.values = new List<T>(values);
            Count = this.values.Count;
            indicies = new List<int>();
            for (int i = 0; i < Count; i++)
            {
                indicies.Add(i);
            }
            this.drawingType = drawingType;
        }
        int lastIndex = -1;
        public T GetNextElement()
        {
            if (values == null)
            {
                throw new NoValuesProvidedException("No values provided");
            }
            // An empty input leaves this list empty, so the first draw throws in every mode;
            // with-returns and selected-value draws never shrink it otherwise.
            if (indicies.Count == 0)
            {
                throw new AllValuesAleadyDrawnException("All values already have been drawn");
            }
            switch (drawingType)
            {
                case DrawingType.Sequentualy:
                    lastIndex = indicies[0];
                    indicies.RemoveAt(0);
                    break;
                case DrawingType.DrawingWithReturns:
                    lastIndex = r.Next(Count);
                    break;
                case DrawingType.DrawingWithNoReturns:
                    // Picks a slot among the remaining positions: with [0,2,3] and index 1, the
                    // value at position 2 is returned and [0,3] remain.
                    var index = r.Next(indicies.Count);
                    lastIndex = indicies[index];
                    indicies.RemoveAt(index);
                    break;
                case DrawingType.SelectedValue:
                    if (SelectedIndex == null)
                    {
                        throw new SelectedIndexNotSetException("SelectedIndex property have to be set before using GetNextElement method");
                    }
                    lastIndex = SelectedIndex.Value;
                    break;
                default:
                    throw new Exception("Not recognized type of drawing");
            }
            return values[lastIndex];
        }
    }
}
