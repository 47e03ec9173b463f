// Stand-in for the Unity engine: the UI components, UnityEvent and the EventSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    /// <summary>Persistent calls (set up in a prefab, copied by Instantiate) and runtime listeners;
    /// RemoveAllListeners drops only the runtime ones, as in Unity.</summary>
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<PersistentCall> persistentCalls = new List<PersistentCall>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        internal void AddPersistent(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
                if (call.target) EngineHost.FindMethod(call.target.GetType(), call.methodName).Invoke(call.target, null);
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField] float m_MaxValue = 1;
        [SerializeField] float m_Value;
        public float minValue = 0;
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
        /// <summary>Kept between minValue and maxValue.</summary>
        public float value { get { return m_Value; } set { m_Value = Math.Min(Math.Max(value, minValue), m_MaxValue); } }
    }

    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        /// <summary>True only while the host's pointer is on a UI button.</summary>
        public bool IsPointerOverGameObject() { return EngineHost.pointerOverUI; }
    }
}
