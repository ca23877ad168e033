// Small working replacement of the grid library's general part, written from this project's
// calls: only the members that its scripts and its host call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Gamelogic
{
	public class GLMonoBehaviour : MonoBehaviour
	{
	}

	public static class Extensions
	{
		/// <summary>
		/// The pointer's world position in the object's local space.
		/// </summary>
		public static Vector3 ScreenToWorld(this GameObject gameObject, Vector3 position) => position - gameObject.transform.position;

		public static void DestroyChildren(this Transform transform)
		{
			foreach (var child in transform.children.ToArray())
				Object.Destroy(child.gameObject);
		}

		public static T RandomItem<T>(this IEnumerable<T> items)
		{
			var list = items.ToList();
			return list[Random.Range(0, list.Count)];
		}
	}
}
