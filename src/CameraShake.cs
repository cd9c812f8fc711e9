using UnityEngine;

public class CameraShake : MonoBehaviour
{
    // Transform of the camera to shake. Grabs the gameObject's transform
    // if null.
    public Transform camTransform;

    // How long the object should shake for.
    public float shakeDuration;

    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;
    Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnDestroy()
    {
        CarDamage._OnDamage -= CarDamage__OnDamage;
    }

    void OnEnable()
    {

        shakeDuration = 0f;

        CarDamage._OnDamage += CarDamage__OnDamage;

        // Rest position is taken on enable, and the camera returns there whenever no shake is
        // running.
        originalPos = camTransform.localPosition;

     

    }

    void CarDamage__OnDamage(float damage)
    {
        // Replaces any remaining shake instead of adding to it; an impact of 12 lasts 12 /
        // decreaseFactor seconds.
        shakeDuration = damage;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;
        }
    }
}
