using UnityEngine;

public static class VectorOperator
{
    /// <summary>
    /// The vector on the table's plane: y is dropped.
    /// </summary>
    public static Vector3 getProjectXZ(Vector3 v, bool normalize = false)
    {
        Vector3 xz = new Vector3(v.x, 0, v.z);
        return normalize ? xz.normalized : xz;
    }

    /// <summary>
    /// Casts a ball from position along velocity. When it strikes a ball, the struck ball takes
    /// the part of the velocity along the line of centres and the rest is returned; otherwise the
    /// velocity is returned as it is.
    /// </summary>
    public static Vector3 getBallVelocity(float radius, Vector3 velocity, Vector3 position, LayerMask mask, float distance,
        ref Vector3 hitBallVelocity, ref Collider hitCollider)
    {
        RaycastHit hit;
        if (!Physics.SphereCast(new Ray(position, velocity), radius, out hit, distance, mask) || hit.collider.GetComponent<BallController>() == null)
            return velocity;

        Vector3 centres = (hit.collider.transform.position - (position + velocity.normalized * hit.distance)).normalized;
        hitBallVelocity = Vector3.Dot(velocity, centres) * centres;
        hitCollider = hit.collider;
        return velocity - hitBallVelocity;
    }
}
