/*
 * A cyclic coordinate descent IK solver for a 2D bone chain. It first copies each bone's local
 * rotation and its position in root space into the solver poses. Then, for a set number of
 * iterations, it walks from tip to root, turning each joint by a damped part of the angle that
 * would point the chain's end at the target. It rotates the tracked end point and every pose
 * further down the chain along with that joint. All work is done in root-bone space on the z-axis
 * only.
 */
using UnityEngine;

namespace Anima2D
{
    /// <summary>
    /// IK solver 2D CCD.
    /// </summary>
    [System.Serializable]
    public class IkSolver2DCCD : IkSolver2D
    {
        // ------------- UNITY SERIALIZED VARIABLES -------------
        
        /// <summary>
        /// Max iterations.
        /// </summary>
        public int iterations = 10;
        
        /// <summary>
        /// Damping.
        /// </summary>
        public float damping = 0.8f;
        
        /// <summary>
        /// Updates the solver
        /// </summary>
        protected override void DoSolverUpdate()
        {
            // Without a root bone there is no space to solve in, so nothing is changed.
            if(!rootBone)
                return;

            //Get current base pose
            for(int i =0; i < solverPoses.Count; ++i)
            {
                SolverPose pose = solverPoses[i];

                if(pose == null || !pose.bone)
                    continue;

                pose.solverRotation = pose.bone.transform.localRotation;
                // Positions are kept in the root bone's local space, so a moving root does not
                // affect the solve.
                pose.solverPosition = rootBone.transform.InverseTransformPoint(pose.bone.transform.position);
            }
            
            // The end point is the tip of the last bone in the chain.
            Vector3 solverEndPosition = rootBone.transform.InverseTransformPoint(solverPoses[solverPoses.Count-1].bone.endPosition);
            Vector3 solverTargetPosition = rootBone.transform.InverseTransformPoint(targetPosition);
            
            damping = Mathf.Clamp01(damping);
            // damping 0.8 gives 1 − 0.792 = 0.208 of each correction per step; damping 1 still
            // leaves 0.01.
            float diffFactor = 1f - Mathf.Lerp(0f, 0.99f, damping);
            
            //Do iterations
            for (int i = 0; i < iterations; i++)
            {
                // Walking from the tip back toward the root is the CCD order.
                for(int j = solverPoses.Count-1; j >=0 ; --j)
                {
                    SolverPose pose = solverPoses[j];
                
                    Vector3 toTarget = solverTargetPosition - pose.solverPosition;
                    Vector3 toEnd = solverEndPosition - pose.solverPosition;
                    
                    // Zeroing z keeps the angle purely in the 2D plane.
                    toTarget.z = 0f;
                    toEnd.z = 0f;

                    //Calc rotation dif
                    float angle = MathUtils.SignedAngle(toEnd, toTarget, Vector3.forward);
                    // Scaling the angle applies only part of the turn, which spreads the motion
                    // over iterations and joints.
                    angle *= diffFactor;

                    Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                
                    pose.solverRotation = pose.solverRotation * rotation;
                   
                    //Update end position
                    Vector3 solverPosition = pose.solverPosition;

                    // The end point must follow the joint's turn, or later joints would aim from a
                    // stale tip.
                    solverEndPosition = RotatePositionFrom(solverEndPosition, solverPosition, rotation);
                    
                    //Update up chain
                    for(int k = solverPoses.Count-1; k > j; --k)
                    {
                        SolverPose posek = solverPoses[k];
                        posek.solverPosition = RotatePositionFrom(posek.solverPosition, solverPosition, rotation);                        
                    }
                }
            }
        }
        
        /// <summary>
        /// Turns a point about a pivot by offsetting it, rotating the offset and adding it back.
        /// </summary>
        Vector3 RotatePositionFrom(Vector3 position, Vector3 pivot, Quaternion rotation)
        {
            Vector3 dir = position - pivot;
            
            dir = rotation * dir;
            
            return pivot + dir;	
        }
    }
}
