/*
 * A component whose only method, Awake, is empty.
 */
using UnityEngine;

public class CarSelector2 : MonoBehaviour
{
    public void Awake()
    {
    }
}
