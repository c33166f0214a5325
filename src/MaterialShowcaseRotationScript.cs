using UnityEngine;

/// <summary>
/// Spins every frame. Velocity is in degrees per second: (0,90,0) turns a quarter turn each second.
/// </summary>
public class MaterialShowcaseRotationScript : MonoBehaviour
{
    public Vector3 localRotationVelocityEuler = Vector3.zero;
    // Update is called once per frame
    void Update()
    {
        transform.localRotation *= Quaternion.Euler(localRotationVelocityEuler * Time.deltaTime);
    }
}
