/*
 * Destroys every child GameObject of this object's transform when destroyChild is called.
 */
using UnityEngine;

public class DestroyChild : MonoBehaviour
{
    public void destroyChild()
    {
        foreach (Transform n in transform)
        {
            Destroy(n.gameObject);
        }
    }
}
