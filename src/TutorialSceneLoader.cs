/*
 * Picks which inspector event to raise from the tutorial-finished flag: OnTutorialFinished when it
 * is true and OnTutorialUnfinished otherwise. Any scene loading is done by the listeners wired to
 * those events.
 */
using UnityEngine;
using UnityEngine.Events;
using CybeVo;


namespace CryptoKing
{
	public class TutorialSceneLoader : MonoBehaviour
	{
		[Header("Required Fields")]
		[SerializeField]
		private BoolVariable isTutorialFinished;

		[Header("Events")]
		public UnityEvent OnTutorialFinished;
		public UnityEvent OnTutorialUnfinished;

		[Header("Scene Names")]
		public string mainSceneName = "Main";
		public string tutorialSceneName = "Main - Tutorial";

		public void LoadScene()
		{
			if (isTutorialFinished.Value)
			{
				if(OnTutorialFinished != null)
					OnTutorialFinished.Invoke();
			}
			else
			{
				if (OnTutorialUnfinished != null)
					OnTutorialUnfinished.Invoke();
			}
		}
	}
}
