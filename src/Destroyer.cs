/*
 * Destroys the GameObject it sits on when SelfDestroy is called.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    public void SelfDestroy()
    {
        Destroy(gameObject);
    }
}
