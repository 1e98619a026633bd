/*
 * Drives the tutorial's price graph with a single coin entry. Every update replaces the
 * collection's contents with one BTC rate, sends the collection's update event and mirrors the
 * rate into cryptoRate. The rate comes from a fixed demo price, a random value on a repeating
 * coroutine, or a value above the last one. The random helpers store their pick in lastRate, so a
 * higher pick starts from the latest rate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using CybeVo;


namespace CryptoKing
{
	public class TutorialDataFeeder : MonoBehaviour
	{
		[Header("Data Settings")]
		public float maxRange = 1000;
		public float minRange = 1;
		[Space]
		public float interval = 3;

		[Header("Demo Values")]
		public float demoBasePrice = 800;
		public float demoRaisePrice = 1200;

		public float lastRate;


		[Header("Graph Data Collection")]
		[SerializeField]
		private GraphDataCollection collection;
		[SerializeField]
		private FloatVariable cryptoRate;

		[Header("Events")]
		[SerializeField]
		private UnityEvent OnDemoFinished;


		private bool isGenerating;
		private Coroutine randomCoroutine;

		public void Initialize()
		{
			collection.Clear();
		}

		public void BeginDemo()
		{
			// Random updates are stopped first so the next tick does not overwrite the demo price.
			StopGeneratingRandomData();
			UpdateCollection(demoRaisePrice);

			if (OnDemoFinished != null)
				OnDemoFinished.Invoke();
		}

		public void SetToDemoBasePrice()
		{
			StopGeneratingRandomData();
			UpdateCollection(demoBasePrice);
		}

		public void StartGeneratingRandomData()
		{
			isGenerating = true;
			// Each call starts a new coroutine and keeps only the latest handle.
			randomCoroutine = StartCoroutine(GenerateRandomData(interval));
		}

		public void StopGeneratingRandomData()
		{
			// Clearing the flag also ends the loop at its next check.
			isGenerating = false;
			StopCoroutine(randomCoroutine);
		}

		public void AddHigherRate()
		{
			UpdateCollection(GetHigherRate());
		}

		public void UpdateCollection(float rate)
		{
			GraphData data = new GraphData("BTC", rate);
			// A missing list is created and an existing one cleared, so the collection ends with
			// just this entry.
			if(collection.collection != null)
			{
				collection.collection.Clear();
			}
			else
			{
				collection.collection = new System.Collections.Generic.List<GraphData>();
			}
			collection.collection.Add(data);
			collection.SendUpdatedEvent();
			cryptoRate.SetValueWithNotification(rate);
		}

		private float GetLowerRate()
		{
			float rate = Random.Range(minRange, lastRate);
			lastRate = rate;

			return rate;
		}

		private float GetHigherRate()
		{
			// Example: with lastRate 500 and maxRange 1000 the pick lies between 500 and 1002;
			// Random.Range with floats includes both ends.
			float rate = Random.Range(lastRate, maxRange + 2);
			lastRate = rate;

			return rate;
		}

		private float GetRandomRate()
		{
			float rate = Random.Range(minRange, maxRange);
			lastRate = rate;
			return rate;
		}

		private IEnumerator GenerateRandomData(float interval)
		{
			while (isGenerating)
			{
				UpdateCollection(GetRandomRate());
				// The first rate is pushed immediately; later ones follow every interval seconds.
				yield return new WaitForSeconds(interval);
			}
		}
	}
}
