/*
 * Disables layer 8 self-collisions and sets a 59 fps frame-rate target.
 */
using UnityEngine;

public class Manager : MonoBehaviour
{
    void Update()
    {

    }

    void Awake()
    {
        Physics2D.IgnoreLayerCollision(8, 8);
        Application.targetFrameRate = 59;
    }
}
