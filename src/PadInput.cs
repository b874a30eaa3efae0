/*
 * Draws on-screen buttons as GUITextures, places and sizes them from a named layout scaled to the
 * screen height, and turns touches or mouse clicks inside them into MasterInput presses. On a
 * resolution change, Update recomputes the pixels-per-world-unit scale, reapplies the current
 * layout, then rebuilds box colliders just in front of the camera to block clicks behind the
 * buttons. Hit testing runs in both Update and FixedUpdate, and the button colour and the optional
 * delegate follow the pressed state.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class PadInput : MonoBehaviour
{
    [System.Serializable]
    public class PadButton
    {
        public string m_buttonAction;
        public bool m_enabled;
        public int m_mouseButton;
        public bool m_continuousInput;
        public bool m_generateBlocker;
        /// <summary>
        /// Scales the blocker relative to the button's drawn size; (1,1) matches it exactly.
        /// </summary>
        public Vector2 m_blockerSCaleFactor = Vector2.one;

        [System.Serializable]
        public class Layout
        {
            public string m_name;
            public bool m_rightToLeft;
            public bool m_topToBottom;
            public Vector2 m_size;
            public Vector2 m_offset;
        }
        public Layout[] m_layoutList;
        /// <summary>
        /// Written by SetLayout; GetLayout returns null when it is past the end of m_layoutList.
        /// </summary>
        public int m_currentLayoutIndex;
        public GUITexture m_guiTexture;
        public Color m_onTouchOverlayColor;
        /// <summary>
        /// Filled in Start from the texture colour so it can be restored when the button is
        /// released.
        /// </summary>
        [HideInInspector]
        public Color m_originalcolor;

        public Layout GetLayout()
        {
            if (m_currentLayoutIndex < m_layoutList.Length)
                return m_layoutList[m_currentLayoutIndex];
            return null;
        }
    }

    public Camera m_camera;
    public float m_depth;
    public string m_currentLayoutName;
    public PadButton[] m_padButtons;

    private int m_resolutionCacheWidth;
    private int m_resolutionCacheHeight;
    private float m_pixelPerWorldUnit;
    private bool m_createdColliders;
    private List<Collider> m_colliderList = new List<Collider>();

    public delegate void PadInputDelegate(PadInput input);
    private PadInputDelegate m_padInputDelegate;

    public void SetPadInputDelegate(PadInputDelegate del)
    {
        m_padInputDelegate = del;
    }

    void Start()
    {
        if (!m_camera)
        {
            m_camera = Camera.main;
        }
        foreach (PadButton button in m_padButtons)
        {
            // Zero scale leaves the drawn size to pixelInset alone, which UpdateButtons sets in
            // pixels.
            button.m_guiTexture.transform.localScale = Vector3.zero;
            button.m_guiTexture.name = button.m_buttonAction;
            button.m_originalcolor = button.m_guiTexture.color;
            button.m_guiTexture.gameObject.SetActive(button.m_enabled);
        }
    }

    void Update()
    {
        // The cached sizes start at zero, so the first Update also runs this block.
        // UpdateColliders must follow SetLayout because it reads the positions and insets just
        // written.
        if (Screen.width != m_resolutionCacheWidth || Screen.height != m_resolutionCacheHeight)
        {
            m_resolutionCacheWidth = Screen.width;
            m_resolutionCacheHeight = Screen.height;
            // Pixel distance between the projections of world x 0 and 1; for a full-screen
            // orthographic camera of size 5 on a 720-pixel-high screen this is 72.
            m_pixelPerWorldUnit = (m_camera.WorldToScreenPoint(Vector3.one) - m_camera.WorldToScreenPoint(Vector3.zero)).x;
            SetLayout(m_currentLayoutName);
            UpdateColliders();
        }

        InternalUpdate(false);
    }

    void FixedUpdate()
    {
        InternalUpdate(true);
    }

    /// <summary>
    /// Continuous buttons are renewed with SetButton on both passes, so a hold lasts through frames
    /// without a fixed step, and other buttons use SetButtonDown only from Update, so a hold gives
    /// one down event. The colour and delegate run on both passes, so the delegate can run more
    /// than once per frame.
    /// </summary>
    void InternalUpdate(bool fixedUpdate)
    {
        int touchCount = Input.touchCount;
        foreach (PadButton button in m_padButtons)
        {
            if (!button.m_enabled)
                continue;
            bool isPressed = false;
            for (int i = 0; i < touchCount; ++i)
            {
                Touch touch = Input.GetTouch(i);
                if (button.m_guiTexture.HitTest(touch.position))
                {
                    if (button.m_continuousInput)
                    {
                        MasterInput.SetButton(button.m_buttonAction);
                    }
                    else if (!button.m_continuousInput && !fixedUpdate)
                    {
                        MasterInput.SetButtonDown(button.m_buttonAction);
                    }
                    isPressed = true;
                }
            }

            // A held mouse button over the texture counts the same as a touch.
            if (Input.mousePresent && Input.GetMouseButton(button.m_mouseButton) && button.m_guiTexture.HitTest(Input.mousePosition))
            {
                if (button.m_continuousInput)
                {
                    MasterInput.SetButton(button.m_buttonAction);
                }
                else if (!button.m_continuousInput && !fixedUpdate)
                {
                    MasterInput.SetButtonDown(button.m_buttonAction);
                }
                isPressed = true;
            }

            if (isPressed)
            {
                button.m_guiTexture.color = button.m_onTouchOverlayColor;
                if (m_padInputDelegate != null)
                {
                    m_padInputDelegate(this);
                }
            }
            else
            {
                button.m_guiTexture.color = button.m_originalcolor;
            }
        }
    }

    public void SetLayout(string name)
    {
        foreach (PadButton button in m_padButtons)
        {
            bool found = false;
            for (int currentLayoutIndex = 0; currentLayoutIndex < button.m_layoutList.Length; ++currentLayoutIndex)
            {
                // If several layouts share the name, the last one wins; if none matches, the
                // button keeps its previous layout.
                if (button.m_layoutList[currentLayoutIndex].m_name.Equals(name))
                {
                    found = true;
                    button.m_currentLayoutIndex = currentLayoutIndex;
                }
            }
            if (!found && Debug.isDebugBuild)
                Debug.LogWarning("No layout with name " + name + " for button " + button.m_buttonAction);
        }
        UpdateButtons();
        // Stored so that Update reapplies the same layout after a resize.
        m_currentLayoutName = name;
    }

    void UpdateButtons()
    {
        foreach (PadButton button in m_padButtons)
        {
            PadButton.Layout rLayout = button.GetLayout();
            if (rLayout == null)
                continue;
            float screenRatio = Mathf.Min(2 * m_camera.orthographicSize, (Screen.width / m_pixelPerWorldUnit));

            // m_size is a fraction of screen height: with size 5 and 72 pixels per unit, 2*5*72 =
            // 720, so 0.2 gives a 144-pixel button.
            Vector3 size = rLayout.m_size * (2 * m_camera.orthographicSize) * m_pixelPerWorldUnit;
            // Offset x is scaled by height over width so that both offsets are in screen-height
            // units; on 1280x720, 0.1 becomes viewport x 0.05625.
            Vector3 pos = new Vector3(rLayout.m_offset.x * ((float)Screen.height / (float)Screen.width), rLayout.m_offset.y, m_depth);
            if (rLayout.m_rightToLeft)
            {
                // Measures from the right edge, less the button's viewport width: 1 - 0.05625 -
                // 144/1280 = 0.83125.
                pos.x = 1 - pos.x - size.x / Screen.width;
            }
            if (rLayout.m_topToBottom)
            {
                pos.y = 1 - pos.y - size.y / Screen.height;
            }
            button.m_guiTexture.transform.position = pos;

            Rect pixelInset = new Rect(button.m_guiTexture.pixelInset);
            pixelInset.width = size.x;
            pixelInset.height = size.y;
            button.m_guiTexture.pixelInset = pixelInset;
        }
    }

    void UpdateColliders()
    {
        // Old blockers are destroyed first so a resize leaves none behind; the editor allows only
        // DestroyImmediate in edit mode.
        foreach (Collider collider in m_colliderList)
        {
            if (Application.isPlaying)
                Destroy(collider.gameObject);
            else
                DestroyImmediate(collider.gameObject);
        }
        m_colliderList.Clear();

        m_createdColliders = true;

        // World position of the screen's bottom-left corner. A viewport position times screen size
        // over pixels per unit gives the world offset from it.
        Vector3 offset = m_camera.ScreenToWorldPoint(Vector3.zero);
        foreach (PadButton button in m_padButtons)
        {
            if (!button.m_generateBlocker)
                continue;
            float width = button.m_guiTexture.pixelInset.width / m_pixelPerWorldUnit;
            float height = button.m_guiTexture.pixelInset.height / m_pixelPerWorldUnit;
            float x = button.m_guiTexture.transform.position.x * Screen.width / m_pixelPerWorldUnit;
            float y = button.m_guiTexture.transform.position.y * Screen.height / m_pixelPerWorldUnit;
            // Moves to the button's centre, since the BoxCollider is centred on its transform.
            Vector3 pos = new Vector3(x + width / 2, y + height / 2, 0);
            pos += offset;
            GameObject collider = new GameObject(button.m_buttonAction + "_blocker");
            collider.transform.parent = this.transform;
            collider.transform.position = pos;
            pos = collider.transform.position;
            pos.z = m_camera.transform.position.z + m_camera.nearClipPlane + 0.01f; // clip pos to nearclip of camera + 1cm
            collider.transform.position = pos;
            collider.AddComponent<BoxCollider>();
            Vector3 size = new Vector3(width * button.m_blockerSCaleFactor.x, height * button.m_blockerSCaleFactor.y, 0f);
            ((BoxCollider)collider.collider).size = size;
            m_colliderList.Add(collider.collider);
        }
    }
}
