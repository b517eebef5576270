/*
 * Thin wrapper over Resources loading, plus a list of shader-swap rules that ChangeShader applies
 * by shader name to every material under a GameObject's renderers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Torteria {
	public class Resource : Singleton<Resource> {
		private class ShaderChangeInfo {
			public string fromShaderName;
			public Shader toShader;

			public ShaderChangeInfo(string f, Shader t)	{
				this.fromShaderName = f;
				this.toShader = t;
			}
		}

		private List<ShaderChangeInfo> sci = new List<ShaderChangeInfo>();

		public Object LoadInstance(string path) {
			Object org = Load(path);
			if (null != org) {
				Object obj = Object.Instantiate(org);
				// Copying the name drops the "(Clone)" suffix Unity adds to instantiated objects.
				obj.name = org.name;
				return obj;
			}

			return null;
		}

		public Object Load(string path)	{
			Object obj = Resources.Load(path);
			return obj;
		}

		public Object[] LoadAll(string path) {
			Object[] objs = Resources.LoadAll(path);
			return objs;
		}

		public void ClearShaderChanger() {
		    sci.Clear();
		}

		public void AddShaderChanger(string fromShaderName, Shader toShader) {
		    ShaderChangeInfo c = new ShaderChangeInfo(fromShaderName, toShader);
		    sci.Add(c);
		}

		/// <summary>
		/// Anything other than a GameObject is ignored.
		/// </summary>
		public void ChangeShader(Object o) {
		    GameObject go = o as GameObject;
		    if (null != go) {
		        Renderer[] rs = go.GetComponentsInChildren<Renderer>();
		        for (int i = 0, in1 = rs.Length; i < in1; ++i) {
		            for (int k = 0, kn = rs[i].materials.Length; k < kn; ++k) {
		                // The original shader name is read once, so rules never chain; if several
		                // rules share a fromShaderName, the last one added wins.
		                string sn = rs[i].materials[k].shader.name;
		                for (int j = 0, jn = sci.Count; j < jn; ++j) {
		                    if (sn.Equals(sci[j].fromShaderName))
		                        rs[i].materials[k].shader = sci[j].toShader;
		                }
		            }
		        }
		    }
		}
	}
}
