/*
 * Draws a sphere of radius 0.5 in _color at the object's position as an editor gizmo.
 */
using MIVEFEN.Utils;
using UnityEngine;

public class ShowBallIcon : MonoBehaviour {
    public Color _color = new Color(1, 0.2f, 0.5f);
    private void OnDrawGizmos() {
        Gizmos.color = _color;
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
