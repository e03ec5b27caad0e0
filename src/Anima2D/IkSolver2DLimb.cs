/*
 * A two-bone IK solver that uses the law of cosines to find the inner angles of the triangle
 * formed by both bone lengths and the distance to the target. It aims the first bone at the
 * target, measured in the root's parent space, offset by the first inner angle, and bends the
 * second bone by the other angle. flip mirrors the bend to the other side.
 */
using UnityEngine;

namespace Anima2D
{
    /// <summary>
    /// IK solver 2D limb.
    /// </summary>
	[System.Serializable]
    public class IkSolver2DLimb : IkSolver2D
    {
        // ------------- UNITY SERIALIZED VARIABLES -------------
        
        /// <summary>
        /// Flip.
        /// </summary>
        public bool flip;

        /// <summary>
        /// Updates the solver
        /// </summary>
        protected override void DoSolverUpdate()
        {
            // The solver works only on exactly two poses.
            if(!rootBone || solverPoses.Count != 2)
                return;

            SolverPose pose0 = solverPoses[0];
            SolverPose pose1 = solverPoses[1];
            
            Vector3 forward = targetPosition - rootBone.transform.position;
            
            forward.z = 0f;
            
            //2 bones IK
            float length = forward.magnitude;
            float angle0 = 0f;
            float angle1 = 0f;
            
            float lengthSqr = forward.sqrMagnitude;
            float length0Sqr = pose0.bone.length * pose0.bone.length;
            float length1Sqr = pose1.bone.length * pose1.bone.length;

            // Law of cosines: lengths 1 and 1 with the target 1 away give cos0 = 0.5 (60°) and
            // cos1 = −0.5 (120°).
            float cos0 = ( lengthSqr + length0Sqr - length1Sqr) / (2 * pose0.bone.length * length);
            float cos1 = (lengthSqr - length0Sqr - length1Sqr) / (2 * pose0.bone.length * pose1.bone.length);
            
            // If the target is out of reach or the result is NaN, both angles stay 0, so the limb
            // points straight at the target.
            if( cos0 >= -1f && cos0 <= 1 && cos1 >= -1 && cos1 <= 1f)
            {
                angle0  = Mathf.Acos(cos0) * Mathf.Rad2Deg;
                angle1  = Mathf.Acos(cos1) * Mathf.Rad2Deg;
            }
            
            float flipMul = flip ? -1 : 1;
            
            // Projecting onto the plane normal to the root's forward axis drops any depth
            // component.
            Vector3 projectedTarget = Vector3.ProjectOnPlane(targetPosition - rootBone.transform.position, rootBone.transform.forward);

            if(rootBone.transform.parent)
            {	
                projectedTarget = rootBone.transform.parent.InverseTransformDirection(projectedTarget);
            }
            
            // This is the heading to the target, measured in the parent's space because
            // solverRotation is a local rotation.
            float angle = Mathf.Atan2(projectedTarget.y, projectedTarget.x) * Mathf.Rad2Deg;

            // The first bone is set off the straight heading by its inner angle so that the second
            // bone can meet the target.
            pose0.solverRotation = Quaternion.Euler(0f, 0f, angle - flipMul * angle0);

            pose1.solverRotation = Quaternion.Euler(0f, 0f, flipMul * angle1);
        }
    }
}
