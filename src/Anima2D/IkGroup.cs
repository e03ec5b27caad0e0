/*
 * Drives a list of IK components as one group, solving each of them once per LateUpdate in list
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Anima2D
{
    /// <summary>
    /// IK group.
    /// </summary>
    public class IkGroup : MonoBehaviour
    {
        // ------------- UNITY SERIALIZED VARIABLES -------------

        [SerializeField,HideInInspector] 
        List<Ik2D> m_IkComponents = new List<Ik2D>();
        
        public void UpdateGroup()
        {
            for(int i = 0; i < m_IkComponents.Count; ++i)
            {
                Ik2D ik = m_IkComponents[i];
                
                if(ik)
                {
                    // Each component is disabled, and the group calls UpdateIK itself so the order
                    // of solving follows the list.
                    ik.enabled = false;
                    ik.UpdateIK();
                }
            }
        }
        
        void LateUpdate() 
        {
            UpdateGroup();
        }
    }
}
