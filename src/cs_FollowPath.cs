/*
 * Moves an object along the points of a cs_PathDefinition, either ping-ponging or looping. It
 * holds the path's iterator and advances it whenever the object is close enough to the current
 * point. Movement pauses until cs_Gamecontroller reports that the intro has ended and no dialogue
 * is showing. The sprite is mirrored when the horizontal motion turns around.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class cs_FollowPath : MonoBehaviour
{   

    public enum PathType
    {
        pingpong,
        loop



    }

    public enum movementType
    {
        movetowards,
        lerp
    }

    public PathType pathingBehavoir;
    public movementType type;
    public cs_PathDefinition path;
    public float speed = 1f;
    public float maxDistanceToGoal = .1f;
    public bool left, right;

    private IEnumerator<Transform> _currentPoint;

    public void Start()
    {
        if (path != null)
        {
            switch (pathingBehavoir)
            {
                case PathType.pingpong:
                    _currentPoint = path.GetPathPingPong();
                    break;
                case PathType.loop:
                    _currentPoint = path.GetPathLoop();
                    break;
                
            }
            // Moves to the first point and snaps there. With fewer than two points the iterator
            // ends without yielding, Current stays null, and Update does nothing.
            _currentPoint.MoveNext();

            if (_currentPoint.Current == null)
            {
                return;
            }
            transform.position = _currentPoint.Current.position;

        }
    }

    public void Update()
    {
        if (_currentPoint == null || _currentPoint.Current == null)
        {
            return;
        }

        var lastPosition = transform.position;

        if (cs_Gamecontroller.introEnded && !cs_Gamecontroller.dialogue)
        {
            if (type == movementType.movetowards)
            {
                transform.position = Vector3.MoveTowards(transform.position, _currentPoint.Current.position, Time.deltaTime * speed);
            }
            else if (type == movementType.lerp)
            {
                // Lerp covers a fraction deltaTime * speed of the remaining gap each frame, so it
                // only approaches the point and relies on maxDistanceToGoal to advance.
                transform.position = Vector3.Lerp(transform.position, _currentPoint.Current.position, Time.deltaTime * speed);
            }
        }

            // Flips only when left or right is already set; with neither set, the scale never
            // changes.
            if (left)
            {
                if (lastPosition.x < transform.position.x)
                {
                    left = false;
                    right = true;
                    Vector3 localScale = transform.localScale;
                    localScale.x *= -1;
                    transform.localScale = localScale;

                }

            }
            if (right)
            {
                if (lastPosition.x > transform.position.x)
                {
                    left = true;
                    right = false;
                    Vector3 localScale = transform.localScale;
                    localScale.x *= -1;
                    transform.localScale = localScale;
                }


            }

        var distanceSquared = (transform.position - _currentPoint.Current.position).sqrMagnitude;

        // Compares squared values, so the default 0.1 becomes 0.01.
        if (distanceSquared < maxDistanceToGoal * maxDistanceToGoal)
        {

            _currentPoint.MoveNext();
        }

    }

}
