// Stand-in for Unity UI (UnityEngine.UI, with UnityEngine.Canvas): buttons, images, canvases and the
// canvas scaler as plain components; a press reaches onClick only on an active, interactable button.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor, disabledColor;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, disabledColor = new Color(0.784f, 0.784f, 0.784f, 0.502f) };
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
                onClick.Invoke();
        }
    }

    public class CanvasScaler : Behaviour { }
}
