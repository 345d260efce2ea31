/*
 * Detaches the serialized transform from its parent each time this component is enabled, moving it
 * to the scene root.
 */
using UnityEngine;

public class ChangeObjectStatus : MonoBehaviour
{
    [SerializeField] private Transform transform;

    private void OnEnable()
    {
        ChangeParent();
    }

    public void ChangeParent() 
    {
        transform.parent = null;
    }
}
