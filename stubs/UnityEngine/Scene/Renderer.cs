// Stand-in for Unity's Renderer, MeshRenderer and Material (engine not available here): material properties kept by name, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        internal Renderer owner;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { }
        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        // A property never set reads as the shader default: 0 for a float, white for a color.
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0;
        public void SetFloat(string name, float value) { floats[name] = value; }
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
        public void SetColor(string name, Color value) { colors[name] = value; }
    }

    public class Renderer : Component
    {
        Material _material;

        // First use makes this renderer's own instance (a copy of what it held, e.g. after Instantiate).
        public Material material
        {
            get
            {
                if (_material == null || !ReferenceEquals(_material.owner, this))
                    _material = new Material(_material) { owner = this, name = (_material?.name ?? gameObject.name) + " (Instance)" };
                return _material;
            }
        }
    }

    public class MeshRenderer : Renderer { }
}
