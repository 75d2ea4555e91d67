/*
 * A component holding only the public IsSingleCarMode flag, with no behavior.
 */
using UnityEngine;

public class CarSelector : MonoBehaviour
{
    public bool IsSingleCarMode;
}
