/*
 * Pins the object to the world position it had at Start by rewriting it in LateUpdate, after any
 * Update movement in the frame.
 */
using UnityEngine;

public class FreezePosition : MonoBehaviour
{
    private Transform _trans;
    private Vector3 _origin;

    private void LateUpdate()
    {
        this._trans.position = this._origin;
    }

    private void Start()
    {
        this._origin = base.gameObject.transform.position;
        this._trans = base.gameObject.transform;
    }
}
