// Stand-in for the Unity engine's Input System; the host's devices press actions with Trigger.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour { public readonly Dictionary<string, InputAction> actions = new(); }

    public class InputAction
    {
        int pressedFrame = -1;
        public event System.Action<CallbackContext> performed;
        public bool WasPressedThisFrame() => pressedFrame == Time.frameCount;
        /// <summary>
        /// Unity has no Trigger; this marks the frame and raises performed at once.
        /// </summary>
        public void Trigger(object value = null)
        {
            pressedFrame = Time.frameCount;
            performed?.Invoke(new CallbackContext { value = value });
        }
        public struct CallbackContext
        {
            internal object value;
            public T ReadValue<T>() => (T)value;
        }
    }

    public class InputDevice { }
}

namespace UnityEngine.InputSystem.Controls { }
