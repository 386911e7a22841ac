/*
 * Spins the object about its z axis after StartRotating, at a speed that falls linearly by drag
 * per second, and stops once the speed reaches zero.
 */
using UnityEngine;

public class Wheel : MonoBehaviour
{
    [SerializeField]
    private float maxRotateSpeed = 5f;

    [SerializeField]
    private float drag = 2f;

    private float _rotateSpeed;
    private bool _isRotating;

    private void Update()
    {
        if (!_isRotating)
        {
            return;
        }

        transform.Rotate(new Vector3(0, 0, 1), _rotateSpeed * Time.deltaTime);
        // With maxRotateSpeed 5 and drag 2, the spin lasts 2.5 s and turns about 6.25 degrees in
        // total.
        _rotateSpeed -= drag * Time.deltaTime;

        if (_rotateSpeed <= 0f)
        {
            StopRotating();
        }
    }

    public void StartRotating()
    {
        _isRotating = true;
        _rotateSpeed = maxRotateSpeed;
    }

    public void StopRotating()
    {
        _isRotating = false;
    }
}
