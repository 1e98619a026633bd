/*
 * Forwards a load request to whatever listeners are wired to OnSceneLoaded; any loading happens in
 * those listeners.
 */
using UnityEngine;
using UnityEngine.Events;


namespace CryptoKing
{
	public class MainSceneLoader : MonoBehaviour
	{
		public UnityEvent OnSceneLoaded;
		public string mainSceneName = "Main";


		public void LoadMainScene()
		{
			if(OnSceneLoaded != null)
				OnSceneLoaded.Invoke();
		}
	}
}
