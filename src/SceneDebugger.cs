/*
 * Steps through every Renderer found at start, shows the selected one's name and enabled state on
 * a GUIText, and toggles it or all renderers on named MasterInput buttons. The handlers only move
 * and wrap the index or flip flags; Update then rewrites the label when m_needUpdate is set and
 * there is a renderer to show.
 */
using UnityEngine;

public class SceneDebugger : MonoBehaviour
{

    public string m_showButtonName;
    public string m_showAllButtonName;
    public string m_hideButtonName;
    public string m_hideAllButtonName;
    public string m_applyButtonName;
    public GUIText m_outputText;
    public Renderer[] m_renderList;
    private int m_index = 0;
    /// <summary>
    /// Set again in Start so the first Update writes the label.
    /// </summary>
    private bool m_needUpdate = true;

    // Use this for initialization
    void Start()
    {
        Refresh();
        m_needUpdate = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (MasterInput.GetButtonDown(m_hideButtonName))
        {
            Previous();
        }
        if (MasterInput.GetButtonDown(m_hideAllButtonName))
        {
            HideAll();
        }
        if (MasterInput.GetButtonDown(m_showButtonName))
        {
            Next();
        }
        if (MasterInput.GetButtonDown(m_showAllButtonName))
        {
            ShowAll();
        }
        if (MasterInput.GetButtonDown(m_applyButtonName))
        {
            Apply();
        }

        if (m_needUpdate && m_renderList.Length > 0)
        {
            m_needUpdate = false;
            // Wraps both ways: with three renderers, Previous from 0 gives 2 and Next from 2 gives
            // 0.
            if (m_index < 0)
            {
                m_index = m_renderList.Length - 1;
            }
            if (m_index >= m_renderList.Length)
            {
                m_index = 0;
            }
            m_outputText.text = m_renderList[m_index].name + " : " + m_renderList[m_index].enabled;
        }
    }

    private void Refresh()
    {
        // Only renderers present when Start runs are listed.
        m_renderList = FindObjectsOfType<Renderer>();
    }

    public void Next()
    {
        if (++m_index >= m_renderList.Length)
            m_index = 0;
        m_needUpdate = true;
    }

    public void Previous()
    {
        if (--m_index < 0)
            m_index = m_renderList.Length - 1;
        m_needUpdate = true;
    }

    public void HideAll()
    {
        SetVisibleAll(false);
    }

    public void ShowAll()
    {
        SetVisibleAll(true);
    }

    public void Apply()
    {
        m_needUpdate = true;
        // Toggles the renderer at the current index and asks Update to refresh the label.
        m_renderList[m_index].enabled = !m_renderList[m_index].enabled;
    }

    private void SetVisibleAll(bool value)
    {
        foreach (Renderer renderer in m_renderList)
        {
            renderer.enabled = value;
        }
    }
}
