/*
 * Applies a tap explosion to this object's own body when a touch begins while expBool is set. It
 * shows the effect object, resets the Ball's touch count, marks the round as started and pushes
 * the body away from the touched world point. It follows the same steps as
 * Ball.ExplosionTapButton, but with one effect object and a component lookup each time.
 */
using UnityEngine;

public class ExplosionForce2D : MonoBehaviour
{

    public float Power;
    public float Radius;

    public GameObject ExplosionEffect;

    public bool expBool;

    void Start()
    {

    }

    public void ExplosionTapButton()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began && expBool)
            {
                ExplosionEffect.SetActive(true);
                GetComponent<Rigidbody2D>().isKinematic = true;
                GetComponent<Rigidbody2D>().isKinematic = false;
                GetComponent<Ball>().touchMeter = 0;
                GetComponent<Ball>().startTap = true;

                Vector3 p = Input.GetTouch(0).position;
                // Depth 10 picks the world point that far in front of the camera.
                p.z = 10f;
                Vector3 f = Camera.main.ScreenToWorldPoint(p);

                AddExplosionForce(GetComponent<Rigidbody2D>(), Power * 100, f, Radius);

                ExplosionEffect.GetComponent<RectTransform>().position = f;
            }
        }
    }

    public static void AddExplosionForce(Rigidbody2D body, float expForce, Vector3 expPosition, float expRadius)
    {
        // calculate direction
        Vector3 dir = body.transform.position - expPosition;
        // calculate distance
        float calc = 1 - (dir.magnitude / expRadius);
        // avoid negative value
        if (calc <= 0) { calc = 0; }

        body.AddForce(dir.normalized * expForce * calc);
    }
}
