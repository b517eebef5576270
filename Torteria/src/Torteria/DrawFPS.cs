/*
 * Counts frames over windows of about one second and draws the last count at the top right of the
 * screen; in debug builds the F key toggles the display.
 */
using UnityEngine;

namespace Torteria
{
	public class DrawFPS : TorteriaBehaviour
	{
		private int count = 0;
		private float fps = 0.0f;
		private float lastTime = 0.0f;
		private string fpsStr = string.Empty;
		private GUIStyle style = null;

		public bool bShow = true;

		private void Start()
		{
			count = 0;
			lastTime = Time.time;
			fpsStr = string.Empty;
		}
		private void Update()
		{
			if( Debug.isDebugBuild && Input.GetKeyDown( "f" ) )
				bShow = bShow ? false : true;

			// A window's count is shown only after the window closes, so the label is empty during
			// the first second.
			if( lastTime + 1 <= Time.time )
			{
				fps = count;
				count = 0;
				lastTime = Time.time;
				
				fpsStr = fps + "fps";
			}
			count++;
		}
		void OnGUI()
		{
			if( bShow )
			{
				if( style == null )
				{
					style = new GUIStyle();
					style.fontSize = 20;
					style.normal.textColor = Color.white;
				}

				GUI.Label( new Rect( Screen.width * 0.85f, 5, 200, 60 ), fpsStr, style);
			}
		}
	}
}
