/*
 * Merges Unity's real input with button presses injected by other scripts, such as on-screen touch
 * buttons, behind one static API. Setters write a per-button state into dictionaries on a lazily
 * created singleton, and getters OR Unity's own result with that state. LateUpdate then moves
 * every state one step, so an injected press reads as down in its frame, released in the next, and
 * is dropped after that. A press must therefore be renewed each frame it lasts, and before
 * LateUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MasterInput : MonoBehaviour
{
    /// <summary>
    /// Unless a setter renews it, each state lasts one frame: LateUpdate moves BS_DOWN or
    /// BS_WAS_DOWN to BS_GOING_UP, BS_GOING_UP to BS_UP, and anything else to BS_NONE.
    /// </summary>
    public enum ButtonState
    {
        BS_UP, //aucun appui, bouton libéré = état par défaut
        BS_GOING_UP, //Plus d'appui, 1ère frame où le bouton est libéré 
        BS_DOWN, //Appui continue, déclenché à chaque frame tant que le bouton est appuyé
        BS_WAS_DOWN, // Pour les cas où on a des GetButtonDown ou GetMouseButtonDown successifs.
        BS_NONE, //aucun état 
    };
    /// <summary>
    /// Set in LateUpdate when an injected button was pressed this frame, so anyKeyDown reports it
    /// during the next frame.
    /// </summary>
    private bool m_anyKeyDown;
    private static bool m_forceTouchCapability;
    private static bool m_forceUseController;

    private IDictionary<int, ButtonState> m_mouseButtons = new Dictionary<int, ButtonState>();
    private IDictionary<string, ButtonState> m_virtualButton = new Dictionary<string, ButtonState>();

    private const int MOUSE_BUTTON_COUNT = 3;

    private static MasterInput m_instance = null;

    /// <summary>
    /// When no component exists, one is created on a new GameObject; AddComponent runs Awake at
    /// once, which stores it.
    /// </summary>
    private static MasterInput Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject gameObj = new GameObject("MasterInput");
                m_instance = gameObj.AddComponent<MasterInput>();
            }
            return m_instance;
        }
    }

    private static bool m_useController = false;
    public static bool UseController
    {
        get { return m_useController; }
    }

    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }

        // A second component only logs an error; the static reference stays on the first.
        if (this != m_instance)
        {
            Debug.LogError("There can be only one MasterInput!");
        }
        m_anyKeyDown = false;
    }

    void LateUpdate()
    {
        m_anyKeyDown = false;

        // Keys are copied first because assigning to an entry while enumerating the dictionary's
        // Keys would invalidate the enumerator.
        List<Int32> mouseButtonKeys = new List<int>(m_mouseButtons.Keys);
        foreach (int key in mouseButtonKeys)
        {
            // Trace of one tap: set to BS_DOWN in frame 1, so GetButtonDown is true; it becomes
            // BS_GOING_UP here, so frame 2 reports GetButtonUp and GetButton; then BS_UP, then
            // BS_NONE, which no getter reports.
            if (m_mouseButtons[key].Equals(ButtonState.BS_DOWN) || m_mouseButtons[key].Equals(ButtonState.BS_WAS_DOWN))
            {
                m_mouseButtons[key] = ButtonState.BS_GOING_UP;
                m_anyKeyDown = true;
            }
            else if (m_mouseButtons[key].Equals(ButtonState.BS_GOING_UP))
            {
                m_mouseButtons[key] = ButtonState.BS_UP;
            }
            else
            {
                m_mouseButtons[key] = ButtonState.BS_NONE;
            }
        }

        List<string> virtualButtonKeys = new List<string>(m_virtualButton.Keys);

        foreach (string key in virtualButtonKeys)
        {
            if (m_virtualButton[key].Equals(ButtonState.BS_DOWN) || m_virtualButton[key].Equals(ButtonState.BS_WAS_DOWN))
            {
                m_virtualButton[key] = ButtonState.BS_GOING_UP;
                m_anyKeyDown = true;
            }
            else if (m_virtualButton[key].Equals(ButtonState.BS_GOING_UP))
            {
                m_virtualButton[key] = ButtonState.BS_UP;
            }
            else
            {
                m_virtualButton[key] = ButtonState.BS_NONE;
            }
        }

        // update state if controller used
        if ((!m_useController && Input.GetJoystickNames().Length > 0) || m_forceUseController)
        {
            // While forcing is on, the flag stays set even with no joystick, because the
            // switch-off branch is only reached when forcing is off.
            m_useController = true;
        }
        else if (m_useController && Input.GetJoystickNames().Length == 0)
        {
            m_useController = false;
        }
    }

    public static bool HasTouchCapabilities()
    {
        // A true result makes GetButton, GetButtonDown and GetButtonUp ignore Unity's real named
        // buttons and report only injected state.
        return !mousePresent || m_forceTouchCapability || SystemInfo.deviceType == DeviceType.Handheld;
    }

    public static bool mousePresent
    {
        get
        {
            return Input.mousePresent;
        }
    }

    public static Vector3 mousePosition
    {
        get
        {
            return Input.mousePosition;
        }
    }

    public static bool forceTouchCapability
    {
        get
        {
            return m_forceTouchCapability;
        }
        set
        {
            m_forceTouchCapability = value;
        }
    }

    public static bool ForceUseController
    {
        get
        {
            return m_forceUseController;
        }
        set
        {
            m_forceUseController = value;
        }
    }

    public static bool anyKeyDown
    {
        get
        {
            return Input.anyKeyDown || Instance.m_anyKeyDown;
        }
    }

    public static bool GetMouseButton(int button)
    {
        // BS_GOING_UP counts as held, so a button renewed every frame still reads as held when
        // checked before this frame's setter runs.
        return Input.GetMouseButton(button) || (Instance.m_mouseButtons.ContainsKey(button) &&
           (Instance.m_mouseButtons[button].Equals(ButtonState.BS_DOWN) || Instance.m_mouseButtons[button].Equals(ButtonState.BS_GOING_UP)));
    }

    public static bool GetMouseButtonDown(int button)
    {
        return Input.GetMouseButtonDown(button) || (Instance.m_mouseButtons.ContainsKey(button) && Instance.m_mouseButtons[button].Equals(ButtonState.BS_DOWN));
    }

    public static void SetMouseButton(int button)
    {
        Instance.m_mouseButtons[button] = ButtonState.BS_DOWN;
    }

    public static void SetMouseButtonDown(int button)
    {
        // A new, released or forgotten button becomes BS_DOWN, and a second call in the same frame
        // keeps BS_DOWN. Renewing a hold in a later frame finds BS_GOING_UP and stores BS_WAS_DOWN,
        // so GetMouseButtonDown fires once per hold.
        if (((!Instance.m_mouseButtons.ContainsKey(button))) || Instance.m_mouseButtons[button] == ButtonState.BS_UP || Instance.m_mouseButtons[button] == ButtonState.BS_NONE || Instance.m_mouseButtons[button] == ButtonState.BS_DOWN)
        {
            Instance.m_mouseButtons[button] = ButtonState.BS_DOWN;
        }
        else
        {
            Instance.m_mouseButtons[button] = ButtonState.BS_WAS_DOWN;
        }
    }

    public static bool GetMouseButtonUp(int button)
    {
        return Input.GetMouseButtonUp(button) || (Instance.m_mouseButtons.ContainsKey(button) && Instance.m_mouseButtons[button].Equals(ButtonState.BS_GOING_UP));
    }

    public static bool GetButton(string buttonName)
    {
        if (m_useController && GetControllerDirectionAxis(buttonName))
            return true;

        return (Input.GetButton(buttonName) && !HasTouchCapabilities()) || (Instance.m_virtualButton.ContainsKey(buttonName) &&
            (Instance.m_virtualButton[buttonName].Equals(ButtonState.BS_DOWN) || Instance.m_virtualButton[buttonName].Equals(ButtonState.BS_GOING_UP)));
    }

    public static bool GetButtonDown(string buttonName)
    {
        if (m_useController && GetControllerDirectionAxis(buttonName))
            return true;
        
        return (Input.GetButtonDown(buttonName) && !HasTouchCapabilities()) || (Instance.m_virtualButton.ContainsKey(buttonName) &&
            Instance.m_virtualButton[buttonName].Equals(ButtonState.BS_DOWN));
    }

    private static bool GetControllerDirectionAxis(string buttonName)
    {
        return false;
    }


    public static bool GetButtonUp(string buttonName)
    {
        return (Input.GetButtonUp(buttonName) && !HasTouchCapabilities()) || (Instance.m_virtualButton.ContainsKey(buttonName) &&
            Instance.m_virtualButton[buttonName].Equals(ButtonState.BS_GOING_UP));
    }

    public static void SetButtonDown(string buttonName)
    {
        // Same transitions as SetMouseButtonDown; PadInput calls this from Update for one-shot
        // buttons.
        if (((!Instance.m_virtualButton.ContainsKey(buttonName))) || Instance.m_virtualButton[buttonName] == ButtonState.BS_UP || Instance.m_virtualButton[buttonName] == ButtonState.BS_NONE || Instance.m_virtualButton[buttonName] == ButtonState.BS_DOWN)
        {
            Instance.m_virtualButton[buttonName] = ButtonState.BS_DOWN;
        }
        else
        {
            Instance.m_virtualButton[buttonName] = ButtonState.BS_WAS_DOWN;
        }
    }

    public static void SetButton(string buttonName)
    {
        // Always stores BS_DOWN, so every renewal counts as a fresh press. PadInput calls this on
        // each frame and fixed step for continuous buttons.
        Instance.m_virtualButton[buttonName] = ButtonState.BS_DOWN;
    }

    public static bool GetKey(string keyName)
    {
        return Input.GetKey(keyName);
    }

    public static bool GetKey(KeyCode keyCode)
    {
        return Input.GetKey(keyCode);
    }

    public static bool GetKeyDown(string keyName)
    {
        return Input.GetKeyDown(keyName);
    }

    public static bool GetKeyDown(KeyCode keyCode)
    {
        return Input.GetKeyDown(keyCode);
    }

    public static float GetAxis(string axisName)
    {
        return Input.GetAxis(axisName);
    }

    public static void ResetInputAxes()
    {
        Input.ResetInputAxes();
    }

}
