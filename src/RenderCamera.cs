/*
 * Each frame, this renders one camera twice into two render textures, with a different panel
 * visible in each pass, so raw images can show both passes at once. Start sizes the textures and
 * the four images from the canvas, pairs the images with the textures and looks up the
 * CanvasGroups. Update then runs the capture, and OnDestroy frees the textures. Start must run
 * before any Update, because the capture relies on the CanvasGroups that Start finds.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

public class RenderCamera : MonoBehaviour {
    public Camera m_toShot;
    public Canvas m_canvas;
    public RawImage image1;
    public RawImage image2;
    public RawImage image3;
    public RawImage image4;

    public GameObject panel1;
    public GameObject panel2;
    public GameObject book;
    private Rect m_rect;
    private RenderTexture m_rt1;
    private RenderTexture m_rt2;
    private Texture2D m_tex;

    private CanvasGroup m_cg1;
    private CanvasGroup m_cg2;

    private CanvasGroup m_bookCg;
    // The textures made in Start go with the component.
    void OnDestroy()
    {
        Destroy(m_rt1);
        Destroy(m_rt2);
        Destroy(m_tex);
    }

    // Use this for initialization
    void Start () {
        RectTransform rectTransform = m_canvas.GetComponent<RectTransform>();
        // sizeDelta is taken as the pixel size, so a canvas sizeDelta of 1920.7 x 1080 gives 1920
        // x 1080 textures after the int casts.
        m_rect = new Rect(0, 0, rectTransform.sizeDelta.x, rectTransform.sizeDelta.y);
        m_rt1 = new RenderTexture((int)m_rect.width, (int)m_rect.height, 0);
        m_rt2 = new RenderTexture((int)m_rect.width, (int)m_rect.height, 0);
        m_tex = new Texture2D((int)m_rect.width, (int)m_rect.height, TextureFormat.RGB24, false);
        image1.GetComponent<RectTransform>().sizeDelta = rectTransform.sizeDelta;
        image2.GetComponent<RectTransform>().sizeDelta = rectTransform.sizeDelta;
        image3.GetComponent<RectTransform>().sizeDelta = rectTransform.sizeDelta;
        image4.GetComponent<RectTransform>().sizeDelta = rectTransform.sizeDelta;

        // Images 1 and 2 show the first pass and images 3 and 4 the second; each later render
        // updates them without reassigning.
        image1.texture = m_rt1;
        image2.texture = m_rt1;
        image3.texture = m_rt2;
        image4.texture = m_rt2;
        
        m_cg1 = panel1.GetComponent<CanvasGroup>();
        m_cg2 = panel2.GetComponent<CanvasGroup>();
        m_bookCg = this.book.GetComponent<CanvasGroup>();
    }

    private void Update()
    {
        beginShot();
    }

    private void beginShot()
    {
        CaptureCamera(m_toShot);
    }

    Texture2D CaptureCamera(Camera camera)
    {
        // The book is hidden during both passes, so it appears in neither texture.
        m_cg1.alpha = 1;
        m_cg2.alpha = 0;
        m_bookCg.alpha = 0;
        camera.targetTexture = m_rt1;
        camera.Render();
        m_cg1.alpha = 0;
        m_cg2.alpha = 1;
        camera.targetTexture = m_rt2;
        camera.Render();

        // Clearing the target sends the camera back to the screen, where only the book group stays
        // visible.
        camera.targetTexture = null;
        m_cg1.alpha = 0;
        m_cg2.alpha = 0;
        m_bookCg.alpha = 1;
        return m_tex;
    }

}
