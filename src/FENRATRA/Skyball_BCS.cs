/*
 * Each frame, fetches the camera recorded by Sky_BCS.Load and stops when none is set.
 */
namespace FENRATRA
{
    using UnityEngine;

    public class Skyball_BCS : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {
            Camera cam = Sky_BCS.Cam;
            if (null == cam) return;
        }
    }
}
