/*
 * Moves an object to a target along a bowed path over one second while spinning it, then runs an
 * optional callback and hides or destroys it. Show records the start and end and starts MoveSpin,
 * whose offset follows a half sine, zero at both ends and largest midway. A static pool keyed by
 * Main and Sub values lets Add store objects and Get hand back an inactive one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BlockBlastTwo
{
	public class CurveLerp : MonoBehaviour
	{
		public void Show(Vector3 target, bool destroy, Action onFinish = null)
		{
			transform.localEulerAngles = Vector3.zero;
			gameObject.SetActive(true);
			startPos = transform.position;
			endPos = target;
			StartCoroutine(MoveSpin(destroy, onFinish));
		}
		
		private IEnumerator MoveSpin(bool destroy, Action onFinish)
		{
			Vector3 startPosition = startPos;
			Vector3 endPosition = endPos;

			// The bend is random between 2.5 * bendMultiplyN and 4.5 * bendMultiplyP. It bows
			// upward when moving down and downward when moving up, with an equal push in z and
			// none in x, e.g. 3 gives +3 y and +3 z midway on a downward move.
			float randomBend = UnityEngine.Random.Range(2.5f * bendMultiplyN, 4.5f * bendMultiplyP);
			Vector3 bend = new Vector3(0, startPos.y > endPos.y ? randomBend : -randomBend, randomBend);

			float timeToTravel = 1f;
			float startTime = Time.time;
			float normalize = 0;

			while (normalize < 1)
			{
				normalize = (Time.time - startTime) / timeToTravel;
				normalize = normalize > 1 ? 1 : normalize;
				
				Vector3 currentPos = Vector3.Lerp(startPosition, endPosition, normalize);
				currentPos.x += (bend.x * Mathf.Sin(Mathf.Clamp01(normalize) * Mathf.PI));
				currentPos.y += (bend.y * Mathf.Sin(Mathf.Clamp01(normalize) * Mathf.PI));
				currentPos.z += (bend.z * Mathf.Sin(Mathf.Clamp01(normalize) * Mathf.PI));

				if (LookAt)
				{
					// The angle runs from the old position to the new one, so LookAtT faces the
					// direction of travel.
					float angel = ColorDestroyEffect.AngleBetweenVector2(new Vector2(transform.position.x, transform.position.y), new Vector2(currentPos.x, currentPos.y));
					LookAtT.eulerAngles = LookAtOffSet + new Vector3(0, 0, angel);
				}

				transform.position = currentPos;
				transform.localEulerAngles += Vector3.forward * Time.deltaTime * 600;
				yield return null;
			}

			// The callback runs before the object is hidden or destroyed.
			if(onFinish != null)
				onFinish();

			if (!destroy)
			{
				gameObject.SetActive(false);
			}
			else
			{
				Destroy(gameObject);
			}
		}


		public Vector3 startPos;
		public Vector3 endPos;
		public bool LookAt = false;
		public Transform LookAtT;
		public Vector3 LookAtOffSet;
		public float bendMultiplyP = 1f;
		public float bendMultiplyN = 1f;

		static Dictionary<MainAndSub, List<GameObject>> Pool = new Dictionary<MainAndSub, List<GameObject>>();

		/// <summary>
		/// Keys match by Main and Sub values through a linear scan, so separate key objects with
		/// equal values share one list. Get returns the last inactive entry without activating or
		/// removing it, drops entries that compare equal to null, and returns null if none is free.
		/// </summary>
		public static GameObject Get(MainAndSub types)
		{
			MainAndSub findKey = null;
			foreach (MainAndSub item in Pool.Keys)
			{
				if (item.Main == types.Main && item.Sub == types.Sub)
				{
					findKey = item;
					break;
				}
			}

			if (findKey == null)
			{
				findKey = types;
				Pool.Add(findKey, new List<GameObject>());
			}

			for (int i = Pool[findKey].Count - 1; i >= 0; i--)
			{
				if (Pool[findKey][i] != null)
				{
					if (!Pool[findKey][i].activeSelf)
						return Pool[findKey][i];
				}
				else
				{
					Pool[findKey].Remove(Pool[findKey][i]);
				}
			}

			return null;
		}

		public static void Add(MainAndSub types ,GameObject effect)
		{
			MainAndSub findKey = null;
			foreach (MainAndSub item in Pool.Keys)
			{
				if (item.Main == types.Main && item.Sub == types.Sub)
				{
					findKey = item;
					break;
				}
			}
			
			if(findKey == null)
			{
				findKey = types;
				Pool.Add(findKey, new List<GameObject>());
			}	
			
			Pool[findKey].Add(effect);
		}

	}
}
