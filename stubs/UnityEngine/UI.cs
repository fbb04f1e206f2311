// Stand-in for Unity's engine: the UI components (UnityEngine.UI) as plain holders.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Material mat;
        public Color color { get; set; } = Color.white;
        /// <summary>A material is made on first use when none was set.</summary>
        public Material material { get => mat ??= new Material(); set => mat = value; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Mask : MonoBehaviour
    {
        /// <summary>The stand-in draws no stencil: the material itself is used.</summary>
        public Material GetModifiedMaterial(Material baseMaterial) => baseMaterial;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}
