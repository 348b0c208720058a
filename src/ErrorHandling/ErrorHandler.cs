/*
 * Turns any error or exception logged during play into an on-screen message with the condition and
 * stack trace. It freezes the game by setting Time.timeScale to 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ErrorHandling
{
	public class ErrorHandler : MonoBehaviour
	{
		[SerializeField] private GameObject display;
		[SerializeField] private Text textArea;

		void Awake() {
			Application.logMessageReceived += OnMessageReceived;
			display.SetActive (false);
		}

		void OnMessageReceived(string condition, string stackTrace, LogType logType) {
			if (!Application.isPlaying)
				return;
			
			// Warnings, asserts and plain logs are ignored, and each new error replaces the
			// earlier text.
			if (logType == LogType.Error || logType == LogType.Exception) {
				display.SetActive (true);
				textArea.text = "Oooooops! Some error was found... Please, send this error to the developer and close the game.\n"
				+ " Condition: " + condition + "\n" + " Stack: " + stackTrace;
				Time.timeScale = 0;
			} 
		}

		void OnDestroy() {
			Application.logMessageReceived -= OnMessageReceived;
		}
	}
}
