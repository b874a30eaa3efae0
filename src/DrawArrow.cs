/// <summary>
/// Draws an arrow as a shaft plus two short head rays angled back from the tip, either as editor
/// gizmos or as debug lines. The ForGizmo overloads use the Gizmos API, so they belong in gizmo
/// drawing callbacks; they normalize the direction and return early on a zero vector. The ForDebug
/// overloads use Debug.DrawRay and leave the direction unnormalized, so the shaft is exactly the
/// passed vector.
/// </summary>
public static class DrawArrow {
    public static void ForGizmo(UnityEngine.Vector3 pos, UnityEngine.Vector3 direction, float length, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f) {
        if (direction.magnitude == 0.0f) {
            return;
        }
        direction.Normalize();

        // The shaft length comes from length alone, because direction was normalized above; e.g.
        // direction (3,4,0) with length 2 ends at pos + (1.2,1.6,0).
        UnityEngine.Vector3 endPos = pos + direction * length;

        UnityEngine.Gizmos.DrawLine(pos, endPos);
        // LookRotation aims the local z axis along the shaft, and the extra Euler turn swings the
        // fixed vector back toward the start, mirrored for the two heads. Rotation keeps length,
        // so each head ray is about 1.73 times arrowHeadLength.
        UnityEngine.Vector3 right = UnityEngine.Quaternion.LookRotation(direction) * UnityEngine.Quaternion.Euler(arrowHeadAngle, 180 + arrowHeadAngle, 90) * new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
        UnityEngine.Vector3 left = UnityEngine.Quaternion.LookRotation(direction) * UnityEngine.Quaternion.Euler(-arrowHeadAngle, 180 - arrowHeadAngle, 90) * new UnityEngine.Vector3(-1.0f, -1.0f, 1.0f);
        UnityEngine.Gizmos.DrawRay(endPos, right * arrowHeadLength);
        UnityEngine.Gizmos.DrawRay(endPos, left * arrowHeadLength);
    }

    public static void ForGizmo(UnityEngine.Vector3 pos, UnityEngine.Vector3 direction, UnityEngine.Color color, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f) {
        if (direction.magnitude == 0.0f) {
            return;
        }
        direction.Normalize();

        // Sets the shared Gizmos colour, which stays in effect for later gizmo calls; the shaft
        // here is always one unit long.
        UnityEngine.Gizmos.color = color;
        UnityEngine.Gizmos.DrawRay(pos, direction);

        UnityEngine.Vector3 right = UnityEngine.Quaternion.LookRotation(direction) * UnityEngine.Quaternion.Euler(arrowHeadAngle, 180 + arrowHeadAngle, 90) * new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
        UnityEngine.Vector3 left = UnityEngine.Quaternion.LookRotation(direction) * UnityEngine.Quaternion.Euler(-arrowHeadAngle, 180 - arrowHeadAngle, 90) * new UnityEngine.Vector3(-1.0f, -1.0f, 1.0f);
        UnityEngine.Gizmos.DrawRay(pos + direction, right * arrowHeadLength);
        UnityEngine.Gizmos.DrawRay(pos + direction, left * arrowHeadLength);
    }

    public static void ForDebug(UnityEngine.Vector3 pos, UnityEngine.Vector3 direction, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f) {
        UnityEngine.Debug.DrawRay(pos, direction);

        // Forward (0,0,1) turned by 180 ± arrowHeadAngle about y points back from the tip to
        // either side, with length exactly arrowHeadLength.
        UnityEngine.Vector3 right = UnityEngine.Quaternion.LookRotation(direction) * UnityEngine.Quaternion.Euler(0, 180 + arrowHeadAngle, 0) * new UnityEngine.Vector3(0.0f, 0.0f, 1.0f);
        UnityEngine.Vector3 left = UnityEngine.Quaternion.LookRotation(direction) * UnityEngine.Quaternion.Euler(0, 180 - arrowHeadAngle, 0) * new UnityEngine.Vector3(0.0f, 0.0f, 1.0f);
        UnityEngine.Debug.DrawRay(pos + direction, right * arrowHeadLength);
        UnityEngine.Debug.DrawRay(pos + direction, left * arrowHeadLength);
    }

    public static void ForDebug(UnityEngine.Vector3 pos, UnityEngine.Vector3 direction, UnityEngine.Color color, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f) {
        UnityEngine.Debug.DrawRay(pos, direction, color);

        UnityEngine.Vector3 right = UnityEngine.Quaternion.LookRotation(direction) * UnityEngine.Quaternion.Euler(0, 180 + arrowHeadAngle, 0) * new UnityEngine.Vector3(0.0f, 0.0f, 1.0f);
        UnityEngine.Vector3 left = UnityEngine.Quaternion.LookRotation(direction) * UnityEngine.Quaternion.Euler(0, 180 - arrowHeadAngle, 0) * new UnityEngine.Vector3(0.0f, 0.0f, 1.0f);
        UnityEngine.Debug.DrawRay(pos + direction, right * arrowHeadLength, color);
        UnityEngine.Debug.DrawRay(pos + direction, left * arrowHeadLength, color);
    }
}
