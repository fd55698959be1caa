/*
 * Registers this object's Grid with the service locator at Awake.
 */
using UnityEngine;
using WeldaVik.Utility;

public class GridProvider : MonoBehaviour
{
    void Awake()
    {
        ServiceLocator.Provide(GetComponent<Grid>());
    }
}
