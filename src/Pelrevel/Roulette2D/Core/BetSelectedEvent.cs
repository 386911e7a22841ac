/*
 * A UnityEvent subtype whose listeners receive a single integer argument.
 */
using UnityEngine.Events;

namespace Pelrevel.Roulette2D.Core
{
    public class BetSelectedEvent : UnityEvent<int>
    {
    }
}
