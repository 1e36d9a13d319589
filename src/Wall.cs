using UnityEngine;

/// <summary>
/// Slides sideways by k every frame and turns back at range from where it started. Score raises k
/// with every Wall hit, so the wall moves faster as the score grows.
/// </summary>
public class Wall : MonoBehaviour
{
    public float k;
    public float range = 1.5f;

    float startX;
    int direction = 1;

    void Start()
    {
        startX = transform.position.x;
    }

    void Update()
    {
        transform.position += new Vector3(k * direction, 0, 0);

        if (transform.position.x >= startX + range || transform.position.x <= startX - range)
        {
            direction = -direction;
        }
    }
}
