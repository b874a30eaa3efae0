/*
 * Holds app-wide switches for the paint, bloom and color effects and builds a multi-line stats
 * string from them. Each Switch method updates the matching components or shader keywords, passes
 * the choice to LevelData and stores it in the static flag that GetStats reports.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class MuninApplication{
	public static bool m_paintFX = true;
	public static bool m_bloomFX = true;
	public static bool m_colorFX = true;
	
	public static int m_resumeCount = 0;
	
	/// <summary>
	/// Gets the stats.
	/// </summary>
	/// <returns>
	/// The stats.
	/// </returns>
	/// <param name='fpsCounter'>
	/// Fps counter.
	/// </param>
	public static string GetStats(FramerateCounter fpsCounter)
	{
		// The two GALDAVIO build modes get no stats at all.
		if ((AppVersion.BUILD_MODE == AppVersion.DEBUG_MODE.GALDAVIO_MAC) || 
			(AppVersion.BUILD_MODE == AppVersion.DEBUG_MODE.GALDAVIO_PC)) 
		{
			return string.Empty;
		}
			
		string str = "Version " + AppVersion.VERSION + " sph " + FluidManager.ms_version;
		
		if (FluidManager.Exists())
		{
			str += " Fluid Particles: " + FluidManager.GetInstance().FluidParticleCount + 
				" Type: " + FluidManager.GetInstance().m_renderType;
		}
		
		str += "\nLevel " + Application.loadedLevelName + " Resolution: " + Screen.currentResolution.width + " x " + 
					  Screen.currentResolution.height + '@' + Screen.currentResolution.refreshRate;
		str += "\nBloom " + m_bloomFX + " ColorCorrection: " + m_colorFX + " Paint FX: " + m_paintFX;
		uint totalMemory =  UnityEngine.Profiler.GetTotalAllocatedMemory();
		// Converts bytes to megabytes. For example, 52,428,800 bytes gives 50.00 MB.
		float memLengthInMB = (float)totalMemory / 1.048576e6f; // 2^20
		str += "\nMouse present: " + MasterInput.mousePresent + " Support touch: " + MasterInput.HasTouchCapabilities();
		
		// Frame rate, memory, device and joystick details are added only when BUILD_MODE is
		// DEBUG_MODE_OFF.
		if (AppVersion.BUILD_MODE == AppVersion.DEBUG_MODE.DEBUG_MODE_OFF){
		str += "\n" + fpsCounter.Fps.ToString("f2") + " fps " + memLengthInMB.ToString("f2") + " MB";
		str += "\nDevice name: " + SystemInfo.deviceName + " Model: " + SystemInfo.deviceModel + " Type: " + SystemInfo.deviceType;
		str += "\nGraphics: " + SystemInfo.graphicsDeviceName;
		// print a list of all installed joysticks
        foreach (string name in Input.GetJoystickNames())
            str += "\nJoystick: " + name;
		}
		str += "\nResolutions: " + Screen.resolutions.Length;
		foreach (Resolution res in Screen.resolutions)
			str += "\n" + res.width + " x " + res.height;
		
		return str;
	}
	
	/// <summary>
	/// Wheteher the game is able to change resolution
	/// </summary>
	/// As soon as game can function with any resolutions we can allow to change resolution
	/// <returns></returns>
	public static bool CanChangeResolution() 
	{
		// Always false, so callers never offer a resolution change.
		return false;
	}
	
	/// <summary>
	/// Switch all Bloom effects
	/// </summary>
	/// <param name="value">Value.</param>
	public static void SwitchBloomFX(bool value)
	{
		// Only components that FindObjectsOfType returns at the time of the call are toggled. The
		// choice is also kept in LevelData and m_bloomFX.
		BloomAndFlaresCS[] ps = (BloomAndFlaresCS[])GameObject.FindObjectsOfType(typeof(BloomAndFlaresCS));
		foreach (BloomAndFlaresCS p in ps)
		{
			p.enabled = value;
		}
		LevelData.SetBloomFX(value);
		m_bloomFX = value;
	}
	
	/// <summary>
	/// Switch all ColorCoors effects
	/// </summary>
	/// <param name="value">Value.</param>
	public static void SwitchColorFX(bool value)
	{
		ColorCorrectionCurvesCS[] ps = (ColorCorrectionCurvesCS[])GameObject.FindObjectsOfType(typeof(ColorCorrectionCurvesCS));
		foreach (ColorCorrectionCurvesCS p in ps)
		{
			p.enabled = value;
		}
	
		LevelData.SetColorFX(value);
		m_colorFX = value;
	}
	
	public static void SwitchPaintFX(bool value)
	{
		// The two keywords are kept mutually exclusive: true enables SKIP_PAINT_OFF, and false
		// enables SKIP_PAINT_ON.
		if (value)
		{
			Shader.EnableKeyword("SKIP_PAINT_OFF");
			Shader.DisableKeyword("SKIP_PAINT_ON");
		}
		else
		{
			Shader.EnableKeyword("SKIP_PAINT_ON");
			Shader.DisableKeyword("SKIP_PAINT_OFF");
		}
		LevelData.SetPaintFX(value);
		m_paintFX = value;
	}
}
