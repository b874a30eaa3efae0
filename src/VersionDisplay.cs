/*
 * Writes the version, prefixed with v, to this object's GUIText when present.
 */
using UnityEngine;

public class VersionDisplay : MonoBehaviour {

    void Start () {
        if(guiText) {
            guiText.text = "v" + AppVersion.VERSION;
        }
    }

    void Update () {
	}
}
