// Stand-in for the Unity engine's UnityEngine.UI.
using System;
namespace UnityEngine.UI;

public class Selectable : MonoBehaviour
{
    public bool interactable = true;
    /// <summary>
    /// Unity returns when no EventSystem is current; this stub throws.
    /// </summary>
    public void Select() => EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
}

public class Button : Selectable
{
    public readonly ButtonClickedEvent onClick = new();
    public class ButtonClickedEvent { Action calls; public void AddListener(Action call) => calls += call; public void Invoke() => calls?.Invoke(); }
}
