/*
 * Loads textures and text by name in coroutines: a request returns an integer id that callers poll
 * with IsLoadedTex or IsLoadedStr and then claim with PopTexture or PopStr. Each load tries a
 * cached file under persistentDataPath, then a download from serverURL that is written to that
 * cache, then Resources.Load, storing the first success in dicTex or dicStr under the id. A failed
 * load still stores an entry, null or empty, so polling ends even on failure.
 */
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Torteria;

public class NetResLoader : Singleton<NetResLoader>
{
	int texIdx = 0;
	int strIdx = 0;
	public string serverURL = "http://resources.example:954/hs2017/";

	Dictionary<int, Texture> dicTex = new Dictionary<int, Texture>();
    Dictionary<int, string> dicStr = new Dictionary<int, string>();

	/// <summary>
	/// Increments the counter that RequestStr also uses, so ids of both kinds share one sequence
	/// starting at 1; the id is returned before loading starts.
	/// </summary>
	public int RequestTexture(string resName)
	{
		texIdx++;
		StartCoroutine(_LoadTexture(resName, texIdx));
		return texIdx;
	}

	IEnumerator _LoadTexture(string resName, int idx)
	{
		string pathJpg = string.Empty;
		string pathPng = string.Empty;
		string urlJpg = serverURL + resName + ".jpg";
		string urlPng = serverURL + resName + ".png";

		pathJpg = Application.persistentDataPath + "/" + resName + ".jpg";
		pathPng = Application.persistentDataPath + "/" + resName + ".png";

		// Every path ends in break, so the body runs once; break just skips the remaining sources.
		while(true)
		{
			// 로컬에 저장된 리소스가 있는가?
			if(File.Exists(pathJpg))
			{
				FileStream fs = new FileStream(pathJpg, FileMode.Open, FileAccess.Read);
				int localSize = (int)fs.Length;
				int webSize = GetWebFileLength(urlJpg);
				fs.Close();

				// webSize is -1 when the HEAD request failed and 0 when Content-Length is missing
				// or unparsable; in those cases the cached copy is used. A size mismatch falls
				// through to the next source.
				if(webSize < 1 || webSize == localSize)
				{
					WWW www = new WWW("file://" + pathJpg);
					yield return www;
					if(www.error == null)
					{
						dicTex.Add(idx, www.texture);
						break;
					}
				}
			}
			
			yield return 0;
			if(File.Exists(pathPng))
			{
				FileStream fs = new FileStream(pathPng, FileMode.Open, FileAccess.Read);				
				int localSize = (int)fs.Length;
				int webSize = GetWebFileLength(urlPng);
				fs.Close();

				if(webSize < 1 || webSize == localSize)
				{
					WWW www = new WWW("file://" + pathPng);
					yield return www;
					if(www.error == null)
					{
						dicTex.Add(idx, www.texture);
						break;
					}
				}
			}
			
			yield return 0;
			// 웹에서 확인된 리소스가 있는가?
			if(WebFileExists(urlJpg))
			{
                WWW www = new WWW(urlJpg);
			    yield return www;
			    if(www.error == null)
			    {
			        string dirPath = Path.GetDirectoryName(pathJpg);
			        if(!Directory.Exists(dirPath))
			            Directory.CreateDirectory(dirPath);
					File.WriteAllBytes(pathJpg, www.bytes);
					dicTex.Add(idx, www.texture);
					break;
				}			
			}
			else if(WebFileExists(urlPng))
			{
		        string dirPath = Path.GetDirectoryName(pathPng);
		        if(!Directory.Exists(dirPath))
		            Directory.CreateDirectory(dirPath);
				WWW www = new WWW(urlPng);
				yield return www;
				if(www.error == null)
				{
					File.WriteAllBytes(pathPng, www.bytes);
					dicTex.Add(idx, www.texture);
					break;
				}			
			}

			// 로컬, 웹에 리소스가 없다고 판단되므로 패치된 번들에서 로딩
			Texture tx = Resources.Load<Texture>(resName);
			if(tx != null)
			{
				dicTex.Add(idx, tx);
				break;
			}
			
			// 최종적으로 리소스 로딩에 실패했다면 실패 처리
			dicTex.Add(idx, null);
			break;
		}
	}

	/// <summary>
	/// Also true for a failed load, whose stored texture is null; PopTexture's result tells them
	/// apart.
	/// </summary>
	public bool IsLoadedTex(int keyIdx)
	{
		Texture value;
		return dicTex.TryGetValue(keyIdx, out value);
	}

	/// <summary>
	/// Removes the entry so each id is claimed once; unknown, already popped and failed ids all
	/// give null.
	/// </summary>
	public Texture PopTexture(int keyIdx)
	{
		Texture value;
		if(dicTex.TryGetValue(keyIdx, out value))
		{
			dicTex.Remove(keyIdx);
			return value;
		}
		return null;
	}

	public int RequestStr(string resName)
	{
		texIdx++;
		StartCoroutine(_LoadStr(resName, texIdx));
		return texIdx;
	}

	IEnumerator _LoadStr(string resName, int idx)
	{
		string pathTxt = string.Empty;
		string urlTxt = serverURL + resName + ".txt";

		pathTxt = Application.persistentDataPath + "/" + resName + ".txt";

		while(true)
		{
			// 로컬에 저장된 리소스가 있는가?
			if(File.Exists(pathTxt))
			{
				FileStream fs = new FileStream(pathTxt, FileMode.Open, FileAccess.Read);
				int localSize = (int)fs.Length;
				int webSize = GetWebFileLength(urlTxt);
				fs.Close();

				if(webSize < 1 || webSize == localSize)
				{
					WWW www = new WWW("file://" + pathTxt);
					yield return www;
					if(www.error == null)
					{
						// Cached and downloaded text is decoded as UTF-16 little-endian, while the
						// Resources fallback uses TextAsset.text.
						dicStr.Add(idx, Encoding.Unicode.GetString(www.bytes));
						break;
					}
				}
			}
			
			yield return 0;
			// 웹에서 확인된 리소스가 있는가?
			if(WebFileExists(urlTxt))
			{
                WWW www = new WWW(urlTxt);
			    yield return www;
			    if(www.error == null)
			    {
			        string dirPath = Path.GetDirectoryName(pathTxt);
			        if(!Directory.Exists(dirPath))
			            Directory.CreateDirectory(dirPath);
					File.WriteAllBytes(pathTxt, www.bytes);
					dicStr.Add(idx, Encoding.Unicode.GetString(www.bytes));
					break;
				}			
			}

			// 로컬, 웹에 리소스가 없다고 판단되므로 패치된 번들에서 로딩
			TextAsset tx = Resources.Load<TextAsset>(resName);
			if(tx != null)
			{
				dicStr.Add(idx, tx.text);
				break;
			}
			
			// 최종적으로 리소스 로딩에 실패했다면 실패 처리
			dicStr.Add(idx, string.Empty);
			break;
		}
	}

	public bool IsLoadedStr(int keyIdx)
	{
		return dicStr.ContainsKey(keyIdx);
	}

	public string PopStr(int keyIdx)
	{
		string value;
		if(dicStr.TryGetValue(keyIdx, out value))
		{
			dicStr.Remove(keyIdx);
			return value;
		}

        return string.Empty;
	}

	/// <summary>
	/// Sends a blocking HEAD request and returns the Content-Length header: -1 if GetResponse
	/// throws, 0 if the header is missing or not an integer, since TryParse writes 0 on failure.
	/// </summary>
	public int GetWebFileLength(string uri)
	{
		int len = -1;
		System.Net.WebRequest req = System.Net.WebRequest.Create(uri);
		req.Method = "HEAD";
		System.Net.WebResponse resp = null;
		try
		{
			resp = req.GetResponse();
		}
		catch
		{
			resp = null;
		}

		if(resp != null)
		{
		    int.TryParse(resp.Headers.Get("Content-Length"), out len);
		    resp.Close();
		}
		return len;
	}

	public bool WebFileExists(string uri)
	{
		return GetWebFileLength(uri) > 0;
	}
}
