/*
 * Plugin-style static calls that each only write a line through HNDebug.Log. This lets calling
 * code run without any native SDK behind it.
 */
using System.Text;
using UnityEngine;

/*
 * Mock plugin to test the usage of plugins
 */
public class HNMockPlugin {
	
	public static void init(params object[] args) {
		StringBuilder sb = new StringBuilder();
		sb.Append("HNMockPlugin init() with args: ");
		foreach (object arg in args) {
			// Every argument is followed by ", ", so init("a", 5) logs "HNMockPlugin init() with
			// args: a, 5, ". A null argument throws on ToString.
			sb.Append(arg.ToString() + ", ");	
		}
	
		HNDebug.Log(sb.ToString());
	}
	
	public static void startSession() {
		HNDebug.Log("HNMockPlugin startSession()");
	}
	
	public static void endSession() {
		HNDebug.Log("HNMockPlugin endSession()");
	}
	
	public static void onStart() {
		HNDebug.Log("HNMockPlugin onStart()");
	}
	
	public static void onStop() {
		HNDebug.Log("HNMockPlugin onStop()");
	}
	
	public static void onDestroy() {
		HNDebug.Log("HNMockPlugin onDestroy()");
	}
}
