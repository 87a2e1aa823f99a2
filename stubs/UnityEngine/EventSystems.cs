// Stand-in for the Unity engine: the event system that keeps the selected UI object.
using System;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        // The first live event system becomes current (== null is also true once destroyed).
        void OnEnable()
        {
            if (current == null)
            {
                current = this;
            }
        }
    }
}
