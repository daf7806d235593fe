/*
 * Spins its object about the downward axis at Speed degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    [SerializeField]
    private float Speed = 3f;

    void Update()
    {
        transform.Rotate(Vector3.down * Time.deltaTime * Speed);
    }
}
