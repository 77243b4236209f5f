// Stand-in for the Unity engine's HDRP water: a flat surface at its object's height.
namespace UnityEngine.Rendering.HighDefinition;

public class WaterSurface : MonoBehaviour
{
    public bool ProjectPointOnWaterSurface(WaterSearchParameters search, out WaterSearchResult result)
    {
        // Flat and always found, unlike HDRP's waves.
        result = new() { projectedPositionWS = search.startPositionWS with { y = transform.position.y } };
        return true;
    }
}

public struct WaterSearchParameters { public Vector3 startPositionWS; }
public struct WaterSearchResult { public Vector3 projectedPositionWS; }
