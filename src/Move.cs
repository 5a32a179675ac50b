/*
 * Static helpers move transforms over a sphere with RotateAround: JumpMove orbits and then lifts a
 * child along an arch, and TurnMove turns a heading until it fits an angle range.
 */
using UnityEngine;

public class Move
{
    public static void RunMove(Transform transform, Vector3 center, Vector3 around, float distance)
    {
        transform.RotateAround(center, around, distance);
    }

    public static void JumpMove(Transform transform, Vector3 center, Vector3 around, float distance, Transform childTransform, float jumpHeight, float jumpPos)
    {
        if (jumpPos > 100)
        {
            jumpPos = 100;
        }
        else if (jumpPos < 0)
        {
            jumpPos = 0;
        }
        float sineAngle;
        if (jumpPos < 50f)
        {
            // jumpPos is clamped to 0..100 and mapped to a half sine that peaks at 50; at jumpPos
            // 25 the lift is sin(π/4), about 0.71 of jumpHeight.
            sineAngle = (jumpPos / 50f) * Mathf.PI / 2;
        }
        else
        {
            sineAngle = ((100 - jumpPos) / 50f) * Mathf.PI / 2;
        }
        RunMove(transform, center, around, distance);
        // The lift follows the position's direction from the world origin, not from center.
        childTransform.position = transform.position + transform.position.normalized * Mathf.Sin(sineAngle) * jumpHeight;
    }

    public static void TurnMove(Transform tf, float minAngle, float maxAngle, Vector3 moveVector)
    {
        float way;
        if(Random.Range(0,2) == 0){
            way = 10;
        }else{
            way = -10;
        }
        for (int i = 0; i < 100; i++)
        {
            Vector3 nVt = Vector3.Cross(tf.position, tf.forward);
            float nAngle = Vector3.Angle(moveVector, nVt);
            if (nAngle > minAngle && nAngle < maxAngle)
            {
                break;
            }
            // Each step turns 10 degrees about the radial axis; after 100 steps the loop stops
            // even if the range is unmet.
            tf.RotateAround(tf.position, tf.position, way);
        }
    }

}
