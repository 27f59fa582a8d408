/*
 * Tracks whether another collider overlaps this gate. While one stays, it casts a ray in the
 * gate's target direction and logs what the ray hits. isFree follows only the enter and exit
 * events.
 */
using UnityEngine;
using static Directions;
public class GateTest : MonoBehaviour
{
    public Gates.GateType gateType;
    public Gates.GateSubType gateSubType;
    public Gates.GateFunction gateFunction;
    public DirectionType parentDirection;

    public bool isFree = true;

    void OnTriggerEnter2D(Collider2D collider)
    {
        isFree = false;
    }
    void OnTriggerStay2D(Collider2D collider)
    {
        Vector3 targetDirection = TargetDirectionFor(gateType, parentDirection);
        // The origin is moved 0.07 units along the direction, ahead of the gate's own position.
        Collider2D ray = RayCast(transform.position+ targetDirection * 0.07f, targetDirection);
        if (ray != null)
        {
            Debug.Log(ray.transform.name);
            GateTest gate = ray.transform.GetComponent<GateTest>();
            if (gate != null) Debug.Log(gate.gateSubType.ToString());
            Debug.Log(ray.ClosestPoint(transform.position));
        }
    }
    void OnTriggerExit2D(Collider2D collider)
    {
        isFree = true;
    }

    /// <summary>
    /// With no distance given, Physics2D.Raycast runs unbounded; returns null when nothing is hit.
    /// </summary>
    public Collider2D RayCast(Vector3 pos,Vector3 dir)
    {
        RaycastHit2D hit = Physics2D.Raycast(pos, dir);
        if (hit.collider != null)
        {
            return hit.collider;
        }
        return null;
    }
}
