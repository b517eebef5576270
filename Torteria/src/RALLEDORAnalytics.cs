/*
 * Holds only an empty static Start method, so calling it has no effect.
 */
using UnityEngine;

using Torteria;

public class RALLEDORAnalytics {
	public static void Start() {

	}
}
