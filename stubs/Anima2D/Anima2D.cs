// Stand-in for Anima2D's base types used by src/Anima2D (not Anima2D's code).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Anima2D
{
    // A bone points along its local right (x) axis; a child bone sits at its parent's tip.
    public class Bone2D : MonoBehaviour
    {
        public Color color = Color.white;
        [SerializeField] float m_Length = 1f;

        public float length => (endPosition - transform.position).magnitude;
        public Vector3 endPosition => transform.TransformPoint(new Vector3(m_Length, 0f, 0f));
        public Bone2D parentBone => transform.parent ? transform.parent.GetComponent<Bone2D>() : null;
    }

    [Serializable]
    public class SolverPose
    {
        public Bone2D bone;
        public Vector3 solverPosition;
        public Quaternion solverRotation = Quaternion.identity;
    }

    [Serializable]
    public abstract class IkSolver2D
    {
        public Bone2D rootBone;
        public List<SolverPose> solverPoses = new List<SolverPose>();
        public Vector3 targetPosition;

        // The chain of `numBones` bones that ends at `tip`, root first.
        public void Initialize(Bone2D tip, int numBones)
        {
            solverPoses.Clear();
            for (Bone2D b = tip; b && solverPoses.Count < numBones; b = b.parentBone)
                solverPoses.Insert(0, new SolverPose { bone = b });
            rootBone = solverPoses.Count > 0 ? solverPoses[0].bone : null;
        }

        public void Update()
        {
            foreach (SolverPose pose in solverPoses)
            {
                pose.solverPosition = pose.bone.transform.position;
                pose.solverRotation = pose.bone.transform.localRotation;
            }
            DoSolverUpdate();
            foreach (SolverPose pose in solverPoses)
                if (pose.bone) pose.bone.transform.localRotation = pose.solverRotation;
        }

        protected abstract void DoSolverUpdate();
    }

    // Solves its chain each LateUpdate while enabled (an IkGroup disables it and calls UpdateIK itself).
    public class Ik2D : MonoBehaviour
    {
        public Transform target;
        public Bone2D endBone;
        public int numBones = 2;
        public IkSolver2D solver;

        public void UpdateIK()
        {
            if (solver == null || !endBone) return;
            solver.Initialize(endBone, numBones);
            if (!solver.rootBone) return;
            solver.targetPosition = target ? target.position : transform.position;
            solver.Update();
        }

        void LateUpdate()
        {
            UpdateIK();
        }
    }

    public static class MathUtils
    {
        // Degrees from a to b, positive counter-clockwise about axis.
        public static float SignedAngle(Vector3 a, Vector3 b, Vector3 axis) =>
            Mathf.Atan2(Vector3.Dot(axis.normalized, Vector3.Cross(a, b)), Vector3.Dot(a, b)) * Mathf.Rad2Deg;
    }
}
