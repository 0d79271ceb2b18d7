using UnityEngine;


/**
 * Helper class to display debug messages in a console pro log.
 */
public static class ConsoleProDebug {

	// Equivalent to Debug.ClearDeveloperConsole()
	public static void Clear () {
		#if UNITY_EDITOR && UNITY_5_5_OR_NEWER
			// Use internal reflection to call Debug.ClearDeveloperConsole()
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly (typeof(UnityEditor.ActiveEditorTracker));
			System.Type type = assembly.GetType ("UnityEditorInternal.LogEntries");
			System.Reflection.MethodInfo method = type.GetMethod ("Clear");
			method.Invoke (new System.Object (), null);
		#endif
	}

	// Sends a log message to a specific CPDebugLog filter, useful for data filtering
	public static void LogToFilter (string inLog, string inFilterName)
	{
		Debug.Log (inLog + "\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"" + inFilterName + "\"}");
	}

	// Displays a watch message, which appears at the top of the Unity log window
	public static void Watch (string inName, string inValue)
	{
		Debug.Log (inName + " : " + inValue + "\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"" + inName + "\"}");
	}

}
