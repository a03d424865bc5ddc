/*
 * Modes that choose how RandomList picks each element from its values.
 */
namespace QuariLix.Collections
{
    public enum DrawingType
    {
        DrawingWithReturns,
        DrawingWithNoReturns,
        Sequentualy,
        SelectedValue,
    }
}
