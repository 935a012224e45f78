// Stand-in for Curvy's SplineController: a straight spline, so it moves its object forward at Speed.
using UnityEngine;

namespace FluffyUnderware.Curvy.Controllers;

public class SplineController : MonoBehaviour
{
    public float Speed;

    void Update()
    {
        if (Speed > 0)
        {
            transform.position += transform.forward * Speed * Time.deltaTime;
        }
    }
}
