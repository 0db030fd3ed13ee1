/*
 * Declares the Unity-side Spine contracts: components that expose a skeleton, its data asset, its
 * animation state or its renderer. It also declares the bone-update events of animated skeletons
 * and the buffers a mesh generator hands to its callbacks.
 */
using UnityEngine;

namespace Spine.Unity {
	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}

	public interface IHasSkeletonComponent {
		ISkeletonComponent SkeletonComponent { get; }
	}

	public interface IHasSkeletonDataAsset {
		SkeletonDataAsset SkeletonDataAsset { get; }
	}

	public interface IHasSkeletonRenderer {
		SkeletonRenderer SkeletonRenderer { get; }
	}

	/// <summary>
	/// The three events are raised at successive stages of a skeleton's bone update: local, world,
	/// then complete.
	/// </summary>
	public interface ISkeletonAnimation {
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;
		Skeleton Skeleton { get; }
	}

	public interface ISkeletonComponent {
		SkeletonDataAsset SkeletonDataAsset { get; }
		Skeleton Skeleton { get; }
	}

	/// <summary>
	/// This struct is passed by value. The arrays inside are still shared references, so writing to
	/// their elements changes the generator's own buffers.
	/// </summary>
	public struct MeshGeneratorBuffers {
		public int vertexCount;
		public Vector3[] vertexBuffer;
		public Vector2[] uvBuffer;
		public Color32[] colorBuffer;
		public MeshGenerator meshGenerator;
	}

	public delegate void MeshGeneratorDelegate (MeshGeneratorBuffers buffers);

	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);
}
