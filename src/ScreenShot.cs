/*
 * Each frame, this renders one camera into two fixed-size render textures, showing one panel per
 * pass. Two raw images display the results. The images are switched off while rendering so the
 * camera does not draw them into the textures they show.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

public class ScreenShot : MonoBehaviour {
    public Camera m_toShot;
    public RawImage image1;
    public RawImage image2;
    public GameObject panel1;
    public GameObject panel2;
    private Rect m_rect;
    private RenderTexture m_rt1;
    private RenderTexture m_rt2;
    private Texture2D m_tex;

    private CanvasGroup m_cg1;
    private CanvasGroup m_cg2;
    // The textures made in Start go with the component.
    void OnDestroy()
    {
        Destroy(m_rt1);
        Destroy(m_rt2);
        Destroy(m_tex);
    }

    // Use this for initialization
    void Start () {
        // The size is fixed rather than taken from a canvas, and the textures and m_tex all share
        // it.
        m_rect = new Rect(0, 0, 2494, 1536);
        m_rt1 = new RenderTexture((int)m_rect.width, (int)m_rect.height, 0);
        m_rt2 = new RenderTexture((int)m_rect.width, (int)m_rect.height, 0);
        m_tex = new Texture2D((int)m_rect.width, (int)m_rect.height, TextureFormat.RGB24, false);

        image1.texture = m_rt1;
        image2.texture = m_rt2;

        m_cg1 = panel1.GetComponent<CanvasGroup>();
        m_cg2 = panel2.GetComponent<CanvasGroup>();
    }

    void Update()
    {
        beginShot();
    }

    void beginShot()
    {
        CaptureCamera(m_toShot);
    }

    Texture2D CaptureCamera(Camera camera)
    {
        // Hiding the images first keeps each texture from capturing its own previous contents.
        image1.gameObject.SetActive(false);
        image2.gameObject.SetActive(false);
        m_cg1.alpha = 1;
        m_cg2.alpha = 0;
        camera.targetTexture = m_rt1;
        camera.Render();
        m_cg1.alpha = 0;
        m_cg2.alpha = 1;
        camera.targetTexture = m_rt2;
        camera.Render();

        // Afterwards both panel groups stay transparent, and only the images showing the captures
        // are visible.
        camera.targetTexture = null;
        m_cg1.alpha = 0;
        m_cg2.alpha = 0;
        image1.gameObject.SetActive(true);
        image2.gameObject.SetActive(true);
        return m_tex;
    }

}
