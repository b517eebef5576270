/*
 * GrabScreenShot only records the rect; OnPostRender, called on a camera's GameObject, copies that
 * region of the rendered frame into a new RGB24 texture once per request.
 */
using UnityEngine;

namespace Torteria
{
	public class ScreenShot : TorteriaBehaviour
	{
		protected Texture2D screenShot = null;
		protected bool isGrab = false;

		protected Rect rc = new Rect();

		public Texture2D GetLastScreenShot()
		{
			return this.screenShot;
		}

		public void ClearScreenShot()
		{
			Destroy(this.screenShot);
			this.screenShot = null;
		}

		public void GrabScreenShot(Rect r)
		{
			isGrab = true;
			rc = r;
		}

		void OnPostRender()
		{
			if (isGrab) {
				CaptureScreen();
				isGrab = false;
			}
		}
		
		protected void CaptureScreen()
		{
			// Destroys the previous texture, so earlier GetLastScreenShot results become invalid.
			Destroy(screenShot);
			screenShot = null;
			screenShot = new Texture2D((int)rc.width, (int)rc.height, TextureFormat.RGB24, false);
			screenShot.ReadPixels(rc, 0, 0, false);
			screenShot.Apply(false);
		}
	}
}
