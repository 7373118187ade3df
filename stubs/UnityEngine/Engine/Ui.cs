// Stand-in for UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems and
// UnityEngine.SceneManagement: widgets keep their state in memory; the player clicks and reads them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveListener(UnityAction call) => _listeners.Remove(call);
        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke()
        {
            foreach (var listener in _listeners.ToArray()) listener();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        internal bool PointerOverUi;

        /// <summary>True while the player presses for a UI click, false for a tap in the world.</summary>
        public bool IsPointerOverGameObject() => PointerOverUi;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
        public bool interactable = true;
    }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class ContentSizeFitter : MonoBehaviour
    {
        public void SetLayoutVertical()
        {
        }
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
        public void CalculateLayoutInputVertical()
        {
        }

        public void SetLayoutVertical()
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The player builds its scene anew at the start of the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.ReloadRequested = true;
        }
    }
}
