/*
 * Switches to the scene named Game, which must be listed in the build settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SaveLoadEngine
{
	public class GameLoader : MonoBehaviour
	{
		public void LoadGame()
		{
			SceneManager.LoadScene("Game");
		}
	}
}
