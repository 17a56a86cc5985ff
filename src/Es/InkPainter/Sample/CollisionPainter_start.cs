/*
 * Paints brush onto the InkCanvas of a trigger collider named floor while this object overlaps it.
 * FixedUpdate counts physics steps, and OnTriggerStay paints only once the count reaches wait,
 * then resets it; a white object never paints.
 */
using UnityEngine;


namespace Es.InkPainter.Sample
{
    [RequireComponent(typeof(Collider))]
    [RequireComponent(typeof(MeshRenderer))]
    public class CollisionPainter_start : MonoBehaviour
    {


        [SerializeField]
        private Brush brush;

        [SerializeField]
        private float wait = 3;

        private float waitCount;

        private bool bIsBlock = false;

        public bool bIsOver=false;

        Vector3 m_preVelocity = Vector3.zero;

        public void Awake()
        {


        }

        public void FixedUpdate()
        {


            waitCount++;



        }


        public void OnTriggerStay(Collider other)
        {
            if (other.name == "floor")
            {
                if (waitCount < wait)
                    return;
                waitCount = 0;

                if (GetComponent<Renderer>().material.color == Color.white) return;






                InkCanvas canvas = other.GetComponent<InkCanvas>();
                if (canvas != null)
                {
                    Vector3 thisPos = this.GetComponent<Collider>().bounds.center;
                    // The paint point is the spot on the floor's axis-aligned bounds nearest this
                    // collider's centre, not an exact contact point.
                    Vector3 closest = other.ClosestPointOnBounds(thisPos);
                    canvas.Paint(brush, closest);
                }
            }
        }



        public void OnCollisionStay(Collision collision)
        {
        }
    }
}
