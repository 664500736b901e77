// Stand-in for Unity's Transform and RectTransform. Plain model: a child's world position is its parent's
// position plus its local position; rotation and scale are the object's own (not composed with the parent's).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		/// <summary>
		/// This getter is read-only here, while Unity's eulerAngles can also be set.
		/// </summary>
		public Vector3 eulerAngles { get { return localRotation.eulerAngles; } }

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		/// <summary>
		/// When worldPositionStays is true, only position is kept; Unity also keeps world rotation
		/// and scale. Unity refuses to make a transform its own ancestor, but no check here stops
		/// that.
		/// </summary>
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			bool wasActive = go.activeInHierarchy;
			Vector3 world = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) position = world;
			if (wasActive != go.activeInHierarchy) EngineHost.ActivationChanged(go, go.activeInHierarchy);
		}

		// AddComponent<RectTransform> (or a UI component) turns the object's Transform into a RectTransform
		internal void ReplaceWith(Transform other)
		{
			other.go = go;
			other.parentTransform = parentTransform;
			other.children = children;
			other.localPosition = localPosition;
			other.localRotation = localRotation;
			other.localScale = localScale;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = other;
			foreach (Transform c in children) c.parentTransform = other;
			go.components[0] = other;
			destroyed = true;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
	}
}
