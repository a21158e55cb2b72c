/*
 * Tints the particles by color and places the object at a random point 9 units from the origin,
 * turned to face outward.
 */
using UnityEngine;

public class LightningEffect : MonoBehaviour
{
    public void StartAnimation(string color)
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        var main = ps.main;
        main.startColor = Values.GetBasicColor(color, 0.3f);

        transform.position = Random.insideUnitCircle.normalized * 9f;
        // For position (9, 0), atan2 gives 0, rotationZ is 90 and the Z angle -90, pointing the
        // local up axis away from the origin.
        float rotationZ = 90f - Mathf.Atan2(transform.position.y, transform.position.x) / Mathf.PI * 180f;
        transform.eulerAngles = new Vector3(0f, 0f, -rotationZ);
    }
}
