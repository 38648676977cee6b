/*
 * When the component starts, reads the device, processor, memory and graphics capabilities from
 * Unity's SystemInfo, formats them into one multi-line report and passes it once to HNDebug.Log.
 */
using UnityEngine;

// Attach to some game object to get device info output to console cues.
public class SysInfoOutput : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		// Placeholders run from {0} to {19} and are matched by position, so adding or moving a
		// line means changing the argument list below in the same order; a literal brace in this
		// text would have to be doubled.
		string outputBlock = "****************HNU System Info Output*************\n" +
			"GENERAL INFORMATION\n" +
			"    Device Type : {0}\n" +
			"    Operating System : {1}\n" +
			"    Processor Type : {2}\n" +
			"    Processor Count : {3}\n" +
			"    System Memory Size : {4}\n" +
			"GENERAL GAME CAPACITY\n" +
			"    Supports Accelerometer : {5}\n" +
			"    Supports Gyroscope : {6}\n" +
			"    Supports Vibration : {7}\n" +
			"    Supports Location Service : {8}\n" +
			"\n" +
			"GRAPHICS INFORMATION\n" +
			"    Graphics Device Name : {9}\n" +
			"    Graphics Device ID : {10}\n" +
			"    Graphics Device Version : {11}\n" +
			"    Graphics Memory Size : {12}\n" +
			"    Graphics Shader Level: {13}\n" +
			"    Graphics Pixel Fillrate : {14}\n" +
			"GRAPHICS GAME CAPACITY\n" +
			"    Supports Shadows : {15}\n" +
			"    Supports Render Textures : {16}\n" +
			"    Supports Image Effects : {17}\n" +
			"    Supports Vertex Programs : {18}\n" +
			"    Supports Render Target Count : {19}\n" +
			"************************************************************";

		// Each argument fills the placeholder with its index, for example processorCount fills
		// {3}; boolean capabilities print as True or False.
		string outputString = string.Format (outputBlock, SystemInfo.deviceType, SystemInfo.operatingSystem, 
			SystemInfo.processorType, SystemInfo.processorCount, SystemInfo.systemMemorySize,
			SystemInfo.supportsAccelerometer, SystemInfo.supportsGyroscope, SystemInfo.supportsVibration, SystemInfo.supportsLocationService,
			SystemInfo.graphicsDeviceName, SystemInfo.graphicsDeviceID, SystemInfo.graphicsDeviceVersion, SystemInfo.graphicsMemorySize,
			SystemInfo.graphicsShaderLevel, SystemInfo.graphicsPixelFillrate, SystemInfo.supportsShadows, SystemInfo.supportsRenderTextures,
			SystemInfo.supportsImageEffects, SystemInfo.supportsVertexPrograms, SystemInfo.supportedRenderTargetCount);
		// The whole report is logged in one call, so its lines stay together.
		HNDebug.Log (outputString);
	}
}
