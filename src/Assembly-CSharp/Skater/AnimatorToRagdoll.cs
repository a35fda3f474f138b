using UnityEngine;

/*
Esta clase no se esta utilizando tuvo su funcionalidad en alguna epoca
pero el codigo puede servir para identificar huesos o modificar valores
*/
public class AnimatorToRagdoll : MonoBehaviour {
    private Rigidbody[]	childRigidBodies;
    private Collider[] childCollider;
    
    public AnimatorToRagdoll(){
    }
    
    void Awake() {
        childRigidBodies = GetComponentsInChildren<Rigidbody>();
        childCollider = GetComponentsInChildren<Collider>();
    }
    
    void Start() {
        SetChildRigidBodiesKinimatic(true); 
    }
    
    /// <summary>
    /// true makes every child body kinematic and disables every child collider; false does the
    /// opposite. The arrays are filled once in Awake, so children added later are not affected.
    /// </summary>
    public void SetChildRigidBodiesKinimatic(bool isKinematic) {
        if(childRigidBodies != null) {
            foreach (Rigidbody r in childRigidBodies) {
                r.isKinematic = isKinematic;
            }
        }
        if(childCollider != null) {
            foreach (Collider r in childCollider) {
                r.enabled = !isKinematic;
            }
        }
    }
}
