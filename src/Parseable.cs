/*
 * Base component whose info-vector setter does nothing and whose getter returns zero, for
 * subclasses to override.
 */
using UnityEngine;

public class Parseable : MonoBehaviour
{
    public virtual void SetInfoVector(Vector3 infoVector)
    {
        
    }

    public virtual Vector3 GetInfoVector()
    {
        return new Vector3(0, 0, 0);
    }
}
