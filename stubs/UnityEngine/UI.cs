// Stand-in for Unity's UI, event system, scene manager and TextMesh Pro types (not Unity's or TMP's
// code): they keep what they are told and draw nothing.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public sealed class Button : Behaviour
    {
        public ButtonClickedEvent onClick { get; } = new();

        public sealed class ButtonClickedEvent : UnityEvent { }
    }

    public sealed class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public sealed class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public sealed class Outline : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public sealed class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public sealed class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>Set by the host while the pointer is over a UI object.</summary>
        public bool pointerOverUI { get; set; }

        public bool IsPointerOverGameObject() => pointerOverUI;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Empties the world, input included, for the scene of that name; there are no scene files
        /// here, so the host builds its objects afterwards.
        /// </summary>
        public static void LoadScene(string sceneName) => World.Reset();
    }
}

namespace TMPro
{
    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public sealed class TMP_Dropdown : Behaviour
    {
        public int value { get; set; }
    }

    public sealed class TextMeshProUGUI : Behaviour
    {
        public string text { get; set; } = "";
    }
}
