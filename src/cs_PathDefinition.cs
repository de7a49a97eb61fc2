/*
 * Holds an ordered set of path points and hands out endless iterators over them: ping-pong,
 * looping, and an event path that also reports a per-point speed. All three use the startingPoint
 * field as their cursor, so it keeps its value between calls, and iterators from the same
 * component continue from each other's position. Start sets the direction from antiClockwise, and
 * ping-pong updates both whenever it reverses. In the editor, the points are joined by gizmo lines
 * in the chosen colour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class cs_PathDefinition : MonoBehaviour
{

    public Transform[] points;
    public float[] speed;
    public int startingPoint;
    /// <summary>
    /// +1 or -1 after Start, and 0 before it, which would keep every iterator on the same point.
    /// </summary>
    int direction;

    public bool antiClockwise;

    public lineColors lineColor;

    public enum lineColors {white,red,blue,green,yellow,magenta,cyan,black,gray}

    public float currentSpeed;

    public void Start()
    {
        if (antiClockwise)
        {
            direction = -1;
        }
        else
        {
            direction = 1;
        }
    }


    public IEnumerator<Transform> GetPathPingPong()
    {

        // With fewer than two points the iterator ends without yielding anything.
        if (points == null || points.Length < 2)
        {
            yield break;

        }

        while (true)
        {
            // Yields before stepping, so the first MoveNext returns points[startingPoint] itself.
            yield return points[startingPoint];

            if (points.Length == 1)
            {

                continue;
            }


            startingPoint += direction;

            // At either end the direction reverses and the index steps back, e.g. with 3 points:
            // 0,1,2,1,0,1.
            if (startingPoint < 0)
            {
                direction = 1;
                antiClockwise = false;
                startingPoint = 1;
            }

            else if (startingPoint >= points.Length)
            {
                direction = -1;
                antiClockwise = true;
                startingPoint = points.Length - 2;

            }

        }
    }

    public IEnumerator<Transform> GetPathLoop()
    {

        if (points == null || points.Length < 2)
        {
            yield break;

        }

        while (true)
        {
            yield return points[startingPoint];

            if (points.Length == 1)
            {

                continue;
            }


            startingPoint += direction;

            // Wraps at either end. With 3 points, going forward gives 0,1,2,0,1, and going
            // anticlockwise from 0 gives 0,2,1,0.
            if (startingPoint < 0)
            {
                startingPoint = points.Length - 1;
            }

            else if (startingPoint >= points.Length)
            {
                startingPoint = 0;

            }

        }
    }

    public IEnumerator<Transform> GetEventPath()
    {

        if (points == null || points.Length < 2)
        {
            yield break;

        }

        while (true)
        {   

            yield return points[startingPoint];

            // speed needs at least as many entries as points. The index wraps around at either
            // end, as in GetPathLoop.
            currentSpeed = speed[startingPoint];

              // currentSpeed is set on resuming, before the index moves, so it holds the entry for
              // the point yielded previously. The first MoveNext yields point 0 with currentSpeed
              // untouched; the second sets speed[0] and yields point 1.
              startingPoint += direction;
            if (startingPoint < 0)
            {
                startingPoint = points.Length - 1;
            }
            else if (startingPoint >= points.Length)
            {
                startingPoint = 0;

            }

        }
    }




    public void OnDrawGizmos()
    {
        switch (lineColor)
        {
            case lineColors.white:
                Gizmos.color = Color.white;
                break;

            case lineColors.red:
                Gizmos.color = Color.red;
                break;

            case lineColors.blue:
                Gizmos.color = Color.blue;
                break;

            case lineColors.green:
                Gizmos.color = Color.green;
                break;

            case lineColors.yellow:
                Gizmos.color = Color.yellow;
                break;

            case lineColors.magenta:
                Gizmos.color = Color.magenta;
                break;

            case lineColors.cyan:
                Gizmos.color = Color.cyan;
                break;

            case lineColors.black:
                Gizmos.color = Color.black;
                break;

            case lineColors.gray:
                Gizmos.color = Color.gray;
                break;

        }

        if (points == null || points.Length < 2)
        {
            return;
        }

        // Joins consecutive points only. No line is drawn from the last point back to the first,
        // even for a looping path.
        for (var i = 1; i < points.Length; i++)
        {
            Gizmos.DrawLine(points[i - 1].position, points[i].position);
        }
    }

}
