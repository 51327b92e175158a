/// <summary>
/// Tus para permitir el movimiento de items en la lista
/// </summary>

using System.Collections.Generic;

namespace EasyBuildSystem.Scripts.Internal.Extensions
{
    /// <summary>
    /// Extension for swapping a list item with an adjacent one.
    /// </summary>
    public static class IListExtension
    {
        public enum MoveDirection
        {
            Up = 0,
            Down = 1
        }

        /// <summary>
        /// Swaps the item at iIndexToMove with index - 1 for Up and index + 1 for Down. Example:
        /// [a, b, c] with Move(1, Up) becomes [b, a, c]. Up needs an index of at least 1 and Down
        /// one below Count - 1, or the neighbour index is out of range.
        /// </summary>
        public static void Move<T>(this IList<T> list, int iIndexToMove,
                                      MoveDirection direction)
        {
            if (direction == MoveDirection.Up)
            {
                T oTmp = list[iIndexToMove - 1];
                list[iIndexToMove - 1] = list[iIndexToMove];
                list[iIndexToMove] = oTmp;
            }
            else
            {
                T oTmp = list[iIndexToMove + 1];
                list[iIndexToMove + 1] = list[iIndexToMove];
                list[iIndexToMove] = oTmp;
            }
        }
    }
}
