// Stand-in for the Unity engine's UnityEngine.EventSystems: raycasts the shown UI under its own object, topmost first.
using System.Collections.Generic;
namespace UnityEngine.EventSystems;

public class EventSystem : MonoBehaviour
{
    public static EventSystem current;
    public GameObject currentSelectedGameObject { get; private set; }
    /// <summary>
    /// Unity also sends deselect and select events; this stub only stores the object.
    /// </summary>
    public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => Raycast(transform, eventData.position, raycastResults);

    static void Raycast(Transform t, Vector2 p, List<RaycastResult> results)
    {
        if (!t.gameObject.activeSelf) return;
        for (int i = t.children.Count - 1; i >= 0; i--) Raycast(t.children[i], p, results);
        if (Mathf.Abs(p.x - t.position.x) * 2 < t.sizeDelta.x && Mathf.Abs(p.y - t.position.y) * 2 < t.sizeDelta.y)
            results.Add(new RaycastResult { gameObject = t.gameObject });
    }
}

public class PointerEventData
{
    public Vector2 position;
    public PointerEventData(EventSystem eventSystem) { }
}

public struct RaycastResult { public GameObject gameObject; }
