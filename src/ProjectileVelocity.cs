using UnityEngine;

public class ProjectileVelocity : MonoBehaviour
{

    public static float projectile_speed(Vector3 targetPoint, Transform objectToMove, float angle)
    {
        //Calculating Vector towards the Target
        Vector3 targetPosition = new Vector3(targetPoint.x, objectToMove.position.y, targetPoint.z);
        objectToMove.LookAt(targetPosition);


        //Calculating the Vector elevation angle between the hypotenuse and the face of the triangle
        Vector3 targetDir = (targetPoint - objectToMove.position).normalized;
        float targetAngle = Vector3.Angle(targetDir, objectToMove.forward);

        //Rotating the Shooter to have proper angle towards the target point
        objectToMove.Rotate(-angle, 0, 0);

        //Doubling the decided angle.
        float totalAngle = 2f * angle;

        //Calculating the distance between the Shooter and the point
        float distance = Vector3.Distance(targetPoint, objectToMove.position);

        //Calculating Cos() value of the Angle between Hypotenuse and the Triangle's face.
        float cosValue = Mathf.Cos(targetAngle * Mathf.Deg2Rad) * Mathf.Cos(targetAngle * Mathf.Deg2Rad);


        if (targetPoint.y > objectToMove.position.y)
        {   //Calculate the Target Position is UP the Shooter
            //Angle of Lowest angle point in Shooter
            float remainingAngle = totalAngle - targetAngle;

            //Calculating Sin() value of side avoiding right triangle
            float sinValueRem = Mathf.Sin(remainingAngle * Mathf.Deg2Rad);

            //Calculating Sin() value of right triangle
            float sinValueAngle = Mathf.Sin(targetAngle * Mathf.Deg2Rad);


            float uCalculation = (float)(distance * 9.81 * cosValue);

            float sinCal = sinValueRem - sinValueAngle;

            //Return the Velocity to shoot the bullet
            return Mathf.Sqrt(Mathf.Abs(uCalculation / sinCal));

        }
        else
        {    //Calculate the Target Position is Down the Shooter
            float remainingAngle = totalAngle + targetAngle;

            float sinValueRem = Mathf.Sin(remainingAngle * Mathf.Deg2Rad);
            float sinValueAngle = Mathf.Sin(targetAngle * Mathf.Deg2Rad);

            float uCalculation = (float)(distance * 9.81 * cosValue);

            float sinCal = sinValueRem + sinValueAngle;

            //Return the Velocity to shoot the bullet
            return Mathf.Sqrt(Mathf.Abs(uCalculation / sinCal));

        }

    }

}
