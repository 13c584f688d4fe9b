// Stand-in for the PolyNav 2D navigation package (PolyNav2D, PolyNavObstacle, PolyNavAgent): an agent
// walks straight to its destination at maxSpeed; there is no path-finding.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PolyNav2D : MonoBehaviour
{
    public List<PolyNavObstacle> navObstacles => FindObjectsOfType<PolyNavObstacle>(false).ToList();
}

public class PolyNavObstacle : MonoBehaviour { }

public class PolyNavAgent : MonoBehaviour
{
    public float maxSpeed;
    Vector2? destination;
    Action<bool> arrived;

    public void SetDestination(Vector2 goal, Action<bool> callback)
    {
        destination = goal;
        arrived = callback;
    }

    public void Stop() => destination = null;

    void Update()
    {
        if (destination is not Vector2 goal)
        {
            return;
        }
        Vector3 here = transform.position;
        float left = Vector2.Distance(here, goal), step = maxSpeed * Time.deltaTime;
        if (left > Math.Max(step, 0))
        {
            transform.position = here + ((Vector3)goal - here) * (step / left);
            return;
        }
        transform.position = goal;
        destination = null;
        arrived?.Invoke(true);
    }
}
