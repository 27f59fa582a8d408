/*
 * Moves the parent object each frame by distance times speed per second. Gates steer a pigment by
 * replacing distance, and a zero vector holds it still.
 */
using UnityEngine;
using static Types;

public class PigmentAgent : MonoBehaviour
{
    /// <summary>
    /// Until a gate changes it, a pigment drifts along +x at 0.1 units per second.
    /// </summary>
    Vector3 distance = new(.1f, 0f, 0f);
    float speed = 1f;
    Color color;

    private void Update()
    {
        transform.parent.position += distance * speed * Time.deltaTime;
    }

    public void SetDistance(Vector3 distance)
    {
        this.distance = distance;
    }

    public void SetSpeed(float speed)
    {
        this.speed = speed;
    }

    public Color GetColor()
    {
        return color;
    }

    public void SetColor(Color color)
    {
        this.color = color;
    }
}
