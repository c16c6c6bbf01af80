// Stand-in for the Unity engine's UI (UnityEngine.UI), events (UnityEngine.Events) and pointer events
// (UnityEngine.EventSystems): graphics keep their state and rebuild their mesh through mesh effects,
// and EventSystem.Press delivers a finger's down, up and click to an object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }

        internal UnityEvent Copy(Func<UnityAction, UnityAction> remap)
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = listeners.Select(remap).ToList();
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class PointerEventData
    {
        public Vector2 position;
    }

    public class EventTrigger : MonoBehaviour
    {
        /// <summary>
        /// These three do nothing here, and this stub keeps no triggers list, unlike Unity's
        /// EventTrigger, whose pointer methods run the matching entries of its triggers list.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }

    public static class EventSystem
    {
        /// <summary>
        /// A finger's press on a UI object: pointer down, up and click to its event triggers, and a click to
        /// its Button while that is enabled. Nothing reaches an inactive object or one whose graphic is
        /// no raycast target. Returns whether the press landed.
        /// </summary>
        public static bool Press(GameObject go)
        {
            var graphic = go.GetComponent<UI.Graphic>();
            if (!go.activeInHierarchy || graphic != null && !graphic.raycastTarget) return false;
            var data = new PointerEventData();
            foreach (var t in Triggers(go)) if (t.isActiveAndEnabled) t.OnPointerDown(data);
            foreach (var t in Triggers(go)) if (t.isActiveAndEnabled) t.OnPointerUp(data);
            foreach (var t in Triggers(go)) if (t.isActiveAndEnabled) t.OnPointerClick(data);
            var button = go.GetComponent<UI.Button>();
            if (button != null && button.isActiveAndEnabled && button.interactable) button.onClick.Invoke();
            return true;
        }

        static EventTrigger[] Triggers(GameObject go) => go.components.OfType<EventTrigger>().Where(c => !c.destroyed).ToArray();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        static readonly HashSet<Graphic> dirty = new HashSet<Graphic>();
        /// <summary>
        /// In this stub, assigning color does not queue a rebuild, unlike Unity's Graphic, whose
        /// color setter marks the vertices dirty; only SetVerticesDirty queues one here.
        /// </summary>
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        /// <summary>The mesh of the last rebuild, after the mesh effects.</summary>
        public VertexHelper mesh { get; private set; }

        public RectTransform rectTransform => transform as RectTransform;
        public void SetVerticesDirty() => dirty.Add(this);

        /// <summary>Builds the graphic's quad and passes it through the object's mesh effects.</summary>
        public void Rebuild()
        {
            var r = rectTransform?.rect ?? new Rect();
            var vh = new VertexHelper();
            foreach (var (x, y) in new[] { (0, 0), (0, 1), (1, 1), (1, 0) })
                vh.AddVert(new UIVertex { position = new Vector3(r.x + x * r.width, r.y + y * r.height, 0), color = color, uv0 = new Vector2(x, y) });
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
            foreach (var effect in gameObject.components.OfType<BaseMeshEffect>()) if (!effect.destroyed) effect.ModifyMesh(vh);
            mesh = vh;
        }

        internal static void RebuildDirty()
        {
            foreach (var g in dirty.ToList()) if (!g.destroyed && g.gameObject.activeInHierarchy) g.Rebuild();
            dirty.Clear();
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public string text { get => m_Text; set { m_Text = value ?? ""; SetVerticesDirty(); } }
    }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        /// <summary>Blank sprites have no size, so the size stays as it is.</summary>
        public void SetNativeSize() { }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float m_MinValue, m_MaxValue = 1f, m_Value;
        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        /// <summary>
        /// This setter only clamps: this stub has no onValueChanged, unlike Unity's Slider, which
        /// invokes that event when the value changes.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Math.Max(m_MinValue, Math.Min(m_MaxValue, value)); }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance = new Vector2(1, -1);
        /// <summary>
        /// This adds nothing to the mesh in this stub, unlike Unity's Shadow, which adds copies of
        /// the vertices offset by effectDistance and tinted with effectColor.
        /// </summary>
        public override void ModifyMesh(VertexHelper vh) { }
    }

    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount => verts.Count;
        public int currentIndexCount => indices.Count;
        public void AddVert(UIVertex v) => verts.Add(v);
        public void AddTriangle(int a, int b, int c) => indices.AddRange(new[] { a, b, c });
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = verts[i];
        public void Clear() { verts.Clear(); indices.Clear(); }

        /// <summary>The mesh as a triangle list: one vertex for each index.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(indices.Select(i => verts[i]));
        }

        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            foreach (var v in stream) { indices.Add(verts.Count); verts.Add(v); }
        }
    }
}
