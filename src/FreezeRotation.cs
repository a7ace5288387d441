/*
 * Sets the object's world rotation to identity in every LateUpdate, whatever rotation it started
 * with, undoing rotation applied earlier in the frame.
 */
using UnityEngine;

public class FreezeRotation : MonoBehaviour
{
    private Transform _trans;
    private Quaternion _origin;

    private void LateUpdate()
    {
        this._trans.rotation = this._origin;
    }

    private void Start()
    {
        this._origin = Quaternion.identity;
        this._trans = base.gameObject.transform;
    }
}
