/*
 * A component that copies the world position and rotation of a chosen bone onto its own transform
 * each LateUpdate. Bone2D is looked up from the serialized transform and cached, and the lookup is
 * redone whenever the transform changes.
 */
using UnityEngine;

namespace Anima2D
{
    /// <summary>
    /// Control.
    /// </summary>
    public class Control : MonoBehaviour
    {
        // ------------- UNITY SERIALIZED VARIABLES -------------
        
        [SerializeField] Transform m_BoneTransform;
        
        // ------------- PRIVATE VARIABLES -------------
        Bone2D m_CachedBone;
        
        public Color color
        {
            get
            {
                // The bone's colour is returned fully opaque; white is the fallback when no bone
                // is cached.
                if(m_CachedBone)
                {
                    Color col = m_CachedBone.color;
                    col.a = 1f;
                    return col;
                }
                
                return Color.white;
            }
        }
        
        public Bone2D bone
        {
            get
            {
                // If the transform was replaced, the stale cached bone is dropped so the next
                // check fetches it again.
                if(m_CachedBone && m_BoneTransform != m_CachedBone.transform)
                {
                    m_CachedBone = null;
                }
                
                if(!m_CachedBone && m_BoneTransform)
                {
                    m_CachedBone = m_BoneTransform.GetComponent<Bone2D>();
                }
                
                return m_CachedBone;
            }
            set
            {
                // Only the transform is stored; the cached bone is refreshed on the next read of
                // bone.
                m_BoneTransform = value.transform;
            }
        }

        void Start()
        {
        }
        
        /// <summary>
        /// LateUpdate runs after Update, so the control picks up the bone's pose for that frame.
        /// </summary>
        void LateUpdate()
        {            
            if(bone)
            {
                transform.position = bone.transform.position;
                transform.rotation = bone.transform.rotation;
            }
        }
    }
}
