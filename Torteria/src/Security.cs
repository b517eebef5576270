/*
 * Converts text to UTF-8 and stores each byte as one char, and back again.
 */
using System;
using System.Text;
using UnityEngine;

public class Security : MonoBehaviour
{
	public static string Utf16ToUtf8(string utf16String)
	{
		string ret = string.Empty;
		
		byte[] btTest = Encoding.Unicode.GetBytes(utf16String);
		byte[] output = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, btTest);
		
		Debug.Log("utf8:"+output);
			
		for(int i = 0; i < output.Length; ++i)
		{
			// Byte pair {b, 0} becomes char b on little-endian hosts; e.g. "é" encodes to C3 A9
			// and yields the two chars U+00C3 and U+00A9.
			byte[] by = new byte[]{output[i],0};
			ret += BitConverter.ToChar(by,0);
		}
		
		return ret;
	}
	
	
	public static string Utf8ToUtf16(string utf8String)
	{
		string ret = string.Empty;
		// Each char holds one UTF-8 byte, as Utf16ToUtf8 wrote it.
		byte[] btTest = Array.ConvertAll(utf8String.ToCharArray(), c => (byte)c);
		byte[] output = Encoding.Convert(Encoding.UTF8, Encoding.Unicode, btTest);
		
		Debug.Log("utf16:"+output);
			
		ret = Encoding.Unicode.GetString(output);
		
		return ret;
	}
}
