/*
 * Scatters a set of target transforms to random points inside a rectangle whose x span is xRange
 * and y span is yRange, each vector holding a minimum then a maximum; the gizmo outlines the same
 * rectangle.
 */
using UnityEngine;

public class RandomPosition : MonoBehaviour
{
    public Vector2 xRange;
    public Vector2 yRange;
    public Transform[] targets;

    private Vector2 GetRandomPosition()
    {
        float x = Random.Range(xRange.x, xRange.y);
        float y = Random.Range(yRange.x, yRange.y);
        return new Vector2(x, y);
    }

    public void MoveTargetsToRandomPositions()
    {
        if (targets == null || targets.Length == 0)
        {
            Debug.LogWarning("No targets assigned!");
            return;
        }

        foreach (var target in targets)
        {
            // Null entries in the array are skipped, not reported.
            if (target != null)
            {
                // The Vector2 converts to a Vector3 with z 0, so each target's z is reset too.
                target.position = GetRandomPosition();
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(new Vector2(xRange.x, yRange.x), new Vector2(xRange.y, yRange.x));
        Gizmos.DrawLine(new Vector2(xRange.x, yRange.y), new Vector2(xRange.y, yRange.y));
        Gizmos.DrawLine(new Vector2(xRange.x, yRange.x), new Vector2(xRange.x, yRange.y));
        Gizmos.DrawLine(new Vector2(xRange.y, yRange.x), new Vector2(xRange.y, yRange.y));
    }
}
