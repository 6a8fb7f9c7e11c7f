using UnityEngine;

namespace Pawn
{
    /// <summary>
    /// A figure on the field: the player, or an enemy such as a boss.
    /// </summary>
    public class Pawn : MonoBehaviour
    {
    }
}
