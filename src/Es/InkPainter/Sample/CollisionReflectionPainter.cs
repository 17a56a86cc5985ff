/*
 * Paints an InkCanvas with an image taken by a camera instead of the plain brush texture. Awake
 * points cam at a screen-sized temporary RenderTexture. On contact with a canvas, cam is moved to
 * this object plus offset, and a brush-sized piece of its image is cut out, flipped and painted at
 * the contact point. OnGUI shows that piece when debugMode is on from Awake.
 */
using UnityEngine;
using System.Linq;

namespace Es.InkPainter.Sample
{
	[RequireComponent(typeof(Collider))]
	public class CollisionReflectionPainter : MonoBehaviour
	{
		[SerializeField]
		private Brush brush;
		[SerializeField]
		private Camera cam;
		[SerializeField]
		private Vector3 offset;
		[SerializeField]
		private bool debugMode;
		RenderTexture rt;
		RenderTexture debug;	//デバッグ用.
		public void OnGUI()
		{
			if (debugMode) {
				GUI.Box(new Rect(0, 0, 200, 200), "ReflectionImage");
				GUI.DrawTexture(new Rect(0, 0, 200, 200), debug);	//デバッグ用.
			}
		}

		void Awake()
		{

			rt = RenderTexture.GetTemporary(Screen.width, Screen.height, 16);

			//デバッグ用.
			if (debugMode) {
				debug = new RenderTexture(brush.BrushTexture.width, brush.BrushTexture.height, 16);
			}

			cam.targetTexture = rt;
			
		}
		
		public void OnDestroy()
		{
			RenderTexture.ReleaseTemporary(rt);
			if (debug != null)
				debug.Release();
		}
		
		public void OnCollisionStay(Collision collision)
		{
			if (cam == null)
				return;

			//イカとインクキャンバスが衝突していないとき処理をスキップする.
			if (!collision.contacts.Any(p => p.otherCollider.GetComponent<InkCanvas>() != null))
				return;

			//カメラを移動させる.
			cam.transform.position = transform.position + offset;

			//イカとインクキャンバスが接触している座標情報を取得.
			var contact = collision.contacts.First(p => p.otherCollider.GetComponent<InkCanvas>() != null);

			//塗る端を取得.
			var canvas = contact.otherCollider.GetComponent<InkCanvas>();


			//クリップ.
			RenderTexture clip = RenderTexture.GetTemporary(brush.BrushTexture.width, brush.BrushTexture.height);
			// Cuts around the centre of rt, 0.5 in each coordinate, with the brush's scale and
			// angle, into clip, which has the brush texture's size; rt holds what cam last
			// rendered.
			Effective.GrabArea.Clip(brush.BrushTexture, brush.Scale, rt, Vector3.one * 0.5f, brush.RotateAngle
				, Effective.GrabArea.GrabTextureWrapMode.Clamp, clip, true);
			
			//UVの上下反転.
			Effective.ReverseUV.Vertical(clip, clip);

			//デバッグ用.
			if (debugMode) {
				Graphics.Blit(clip, debug);
			}
			
			// The brush texture is swapped only for this one Paint call and restored afterwards,
			// so the brush keeps its own texture elsewhere.
			var tmp = brush.BrushTexture;
			brush.BrushTexture = clip;
			canvas.Paint(brush, contact.point);
			RenderTexture.ReleaseTemporary(clip);
			brush.BrushTexture = tmp;	//元のテクスチャに戻す.
		}
	}
}
