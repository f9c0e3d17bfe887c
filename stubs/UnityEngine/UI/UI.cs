/*
 * Stand-in for the Unity engine's UI: a text label and a button that calls its listeners when
 * clicked.
 */
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A copy has its own click event, without the listeners added at run time.</summary>
        internal override Component CloneFor(GameObject owner) => new Button { gameObject = owner };

        public class ButtonClickedEvent
        {
            Action listeners;

            public void AddListener(Action call) => listeners += call;

            /// <summary>Host side: a click.</summary>
            public void Invoke() => listeners?.Invoke();
        }
    }
}
