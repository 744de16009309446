// Stand-in for the Unity engine's API: the UI components and the events they raise.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Only AddListener and Invoke exist in this stub; Unity's UnityEvent also offers
    /// RemoveListener and RemoveAllListeners.
    /// </summary>
    public class UnityEvent
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }

    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>
    /// A new value of isOn invokes onValueChanged.
    /// </summary>
    public class Toggle : Behaviour
    {
        private bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
