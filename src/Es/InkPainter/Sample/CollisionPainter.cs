/*
 * Makes an object pick up colour from what it hits and paint that colour onto an InkCanvas it
 * rests on. OnCollisionEnter sets brush.Color and the material colour together, choosing what to
 * do by the other collider's tag, and plays sounds and particle bursts. OnCollisionStay paints on
 * the object named floor, throttled by the counter FixedUpdate advances, and records the canvas
 * and contact points that ReSetColor later repaints while fading. Setting bIsOver stops the
 * counter, colour changes and painting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Es.InkPainter.Sample
{
    [RequireComponent(typeof(Collider))]
    [RequireComponent(typeof(MeshRenderer))]
    public class CollisionPainter : MonoBehaviour
    {


        [SerializeField]
        private float wait = 3;

        public Brush brush;


        /// <summary>
        /// Counts fixed steps since the last floor paint and is compared with wait, so with wait =
        /// 3 painting happens at most once every three physics steps.
        /// </summary>
        private float waitCount;

        /// <summary>
        /// Set when the object hits a Block; FixedUpdate then forces the velocity every step, and
        /// nothing in this class clears it.
        /// </summary>
        private bool bIsBlock = false;

        public bool bIsOver=false;

        Vector3 m_preVelocity = Vector3.zero;

        InkCanvas canvas;
        List<Vector3> listTouchPos = new List<Vector3>();
        GameObject objEffect;
        public void Awake()
        {
            float randam = UnityEngine.Random.Range(-1, 1);
            if (randam == 0)
                randam = 1;

            objEffect = Resources.Load<GameObject>("MyParticles/ClickEffect");

        }

        public void FixedUpdate()
        {
            if (bIsOver)
                return;

            waitCount++;

            // A Block hit zeroes the velocity, and from the next step on the object moves at 10
            // units per second along -z through its Rigidbody.
            if (bIsBlock)
            {
                GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -10);
            }

        }






        public void OnCollisionEnter(Collision collision)
        {
            if (bIsOver)
                return;

            if (collision.collider.tag == "ColorPanel")
            {
                MonoSingleton<AudioManager>.Instance.PlayEffect(AudioEffect.btn_color, Camera.main.transform.position, 1);
                // A white object takes the panel colour outright; averaging with white would pale
                // it, e.g. white with red gives (1, 0.5, 0.5).
                if (GetComponent<Renderer>().material.color == Color.white)
                {
                     brush.Color = collision.collider.GetComponent<Renderer>().material.color;

                }
                else {
                    brush.Color = ColorMixing(GetComponent<Renderer>().material.color, collision.collider.GetComponent<Renderer>().material.color);

                }

                GetComponent<Renderer>().material.color = brush.Color;
               
            }
            else  if(collision.collider.tag == "PlayBall")
            {
                // Mixes with the other collider's material colour; unlike the panel case there is
                // no white shortcut and no sound.
                brush.Color = ColorMixing(GetComponent<Renderer>().material.color, collision.collider.GetComponent<Renderer>().material.color);
                GetComponent<Renderer>().material.color = brush.Color;

            }
            else  if (collision.collider.tag == "Block")
            {
                // Block hits also stop the object and set bIsBlock; CenterBlock and untagged hits
                // below only play the same sound and burst.
                MonoSingleton<AudioManager>.Instance.PlayEffect(AudioEffect.btn_wall, Camera.main.transform.position, 1);
                bIsBlock = true;
                GetComponent<Rigidbody>().velocity = Vector3.zero;

                GameObject _Effect = Instantiate(objEffect);
                _Effect.transform.position = transform.position;
                var color = GetComponent<Renderer>().material.color;
                // The burst takes the object's colour at alpha 150/255, about 0.59, and is
                // destroyed after 2 seconds.
                _Effect.GetComponent<ParticleSystem>().startColor = new Color(color.r, color.g, color.b, 150f / 255);


                Destroy(_Effect, 2);
            }
            else if (collision.collider.tag == "CenterBlock")
            {
                MonoSingleton<AudioManager>.Instance.PlayEffect(AudioEffect.btn_wall, Camera.main.transform.position, 1);

                GameObject _Effect = Instantiate(objEffect);
                _Effect.transform.position = transform.position;
                var color = GetComponent<Renderer>().material.color;
                _Effect.GetComponent<ParticleSystem>().startColor = new Color(color.r, color.g, color.b, 150f / 255);


                Destroy(_Effect, 2);

            }
            else if (collision.collider.tag == "Untagged")
            {
                MonoSingleton<AudioManager>.Instance.PlayEffect(AudioEffect.btn_wall, Camera.main.transform.position, 1);

                GameObject _Effect = Instantiate(objEffect);
                _Effect.transform.position = transform.position;
                var color = GetComponent<Renderer>().material.color;
                _Effect.GetComponent<ParticleSystem>().startColor = new Color(color.r, color.g, color.b, 150f / 255);


                Destroy(_Effect, 2);

            }
        }





        public void ClearColor()
        {
            StartCoroutine(ReSetColor());
        }
        /// <summary>
        /// Fades the brush alpha toward zero and repaints every stored touch point each frame, until
        /// the alpha is below 1/255, the smallest step a colour channel shows. It paints on canvas,
        /// which is set only in OnCollisionStay.
        /// </summary>
        private IEnumerator ReSetColor()
        {
            yield return new WaitForEndOfFrame();

           Color cdest = brush.Color;
            cdest.a = 0f;

            while (brush.Color.a >= 1f / 255)
            {
                Debug.Log("SSS");
                // Only alpha changes, since cdest keeps the brush RGB; from 1 it falls by 30% per
                // frame, 0.7, 0.49 and so on, and is under 1/255 after 16 frames.
                brush.Color = Color.Lerp(brush.Color, cdest, 0.3f);
                foreach (var i in listTouchPos)
                {
                    canvas.Paint(brush, i);
                }
               
                yield return new WaitForEndOfFrame();

            }

        }





        public void OnCollisionStay(Collision collision)
        {
            if (bIsOver)
                return;

            if (collision.collider.name == "floor")
            {
                if (waitCount < wait)
                    return;
                waitCount = 0;

                // A white object has no colour yet, so it leaves no paint.
                if (GetComponent<Renderer>().material.color == Color.white) return;


                foreach (var contact in collision.contacts)
                {

                    // otherCollider is the floor side of the contact; the last canvas found stays
                    // in the field for ReSetColor.
                    canvas = contact.otherCollider.GetComponent<InkCanvas>();
                    if (canvas != null)
                    {
                        canvas.Paint(brush, contact.point);
                        // Each point is stored once, so the fade paints it once per frame.
                        if(!listTouchPos.Contains(contact.point))
                        listTouchPos.Add(contact.point);
                    }
                }
            }
        }

        /// <summary>
        /// Averages each channel, since c1 - (c1 - c2) * 0.5 equals (c1 + c2) / 2, then maps three
        /// exact results to full colours: red + green (0.5, 0.5, 0) becomes yellow, yellow + cyan
        /// (0.5, 1, 0.5) becomes green, green + blue (0, 0.5, 0.5) becomes cyan. The result has
        /// alpha 1.
        /// </summary>
        private Color ColorMixing(Color c1, Color c2)
        {
            float r = c1.r - (c1.r - c2.r) * 0.5f;
            float g = c1.g - (c1.g - c2.g) * 0.5f;
            float b = c1.b - (c1.b - c2.b) * 0.5f;

            if (r == 0.5 && g == 0.5 && b == 0)
            {
                r = 1;
                g = 1;
                b = 0;
            }
            else if (r == 0.5 && b == 0.5 && g == 1)
            {
                r = 0;
                b = 0;
                g = 1;
            }
            else if (r == 0 && b == 0.5 && g == 0.5)
            {
                r = 0;
                b = 1;
                g = 1;
            }

            return new Color(r, g, b);
        }
    }
}
