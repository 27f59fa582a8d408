/*
 * Moves its object by distance × speed each second, for example 0.2 units per second along x by
 * default.
 */
using UnityEngine;

public class PigmentTest : MonoBehaviour
{
    private Vector3 distance = new Vector3(0.2f, 0, 0);
    private float speed = 1.0f;
    Color color;

    void Update()
    {
        transform.position = transform.position + distance* speed * Time.deltaTime;
    }

    public void SetDistance(Vector3 distance) { this.distance = distance; }
}
