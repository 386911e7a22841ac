/*
 * Abstract component contract for a placed bet whose value and active state can be set and
 * queried.
 */
using UnityEngine;

public abstract class IPlacedBet : MonoBehaviour
{
    public abstract void UpdateValue(int value);
    public abstract void SetActive(bool value);
    public abstract bool IsActive();
}
