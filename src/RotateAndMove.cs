/*
 * Spins this object every frame about world axes, at rotate times 200 degrees per second.
 */
using UnityEngine;

[AddComponentMenu("Baba/Item/RotateAndMove")]
public class RotateAndMove : MonoBehaviour {
    private Transform trans;                //private
    public Vector3 rotate;
    private void Start() {
        trans = transform;
    }
    private void Update() {
        // Multiplying by deltaTime keeps speed frame-rate independent: rotate (0,1,0) turns 200
        // degrees per second around world Y.
        trans.Rotate(rotate * 200 * Time.deltaTime, Space.World);
    }
}
