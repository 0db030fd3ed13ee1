/*
 * Declares the Spine runtime's shared contracts and option sets. Loaders create attachments and
 * textures, and timelines apply animation to a skeleton. Constraints and updatable objects share
 * one Update contract. The enums choose blending, mixing, path constraint modes and atlas texture
 * settings.
 */
namespace Spine {
	/// <summary>
	/// A factory with one method per attachment kind. Region and mesh attachments also receive a
	/// path for finding their image; the other kinds get only a skin and a name.
	/// </summary>
	public interface AttachmentLoader {
		RegionAttachment NewRegionAttachment (Skin skin, string name, string path);
		MeshAttachment NewMeshAttachment (Skin skin, string name, string path);
		BoundingBoxAttachment NewBoundingBoxAttachment (Skin skin, string name);
		PathAttachment NewPathAttachment (Skin skin, string name);
		PointAttachment NewPointAttachment (Skin skin, string name);
		ClippingAttachment NewClippingAttachment (Skin skin, string name);
	}

	public enum AttachmentType {
		Region = 0,
		Boundingbox = 1,
		Mesh = 2,
		Linkedmesh = 3,
		Path = 4,
		Point = 5,
		Clipping = 6,
	}

	public enum BlendMode {
		Normal = 0,
		Additive = 1,
		Multiply = 2,
		Screen = 3,
	}

	public enum Format {
		Alpha = 0,
		Intensity = 1,
		LuminanceAlpha = 2,
		RGB565 = 3,
		RGBA4444 = 4,
		RGB888 = 5,
		RGBA8888 = 6,
	}

	/// <summary>
	/// Timelines that implement these interfaces expose the index of the bone or slot they drive.
	/// </summary>
	public interface IBoneTimeline {
		int BoneIndex { get; }
	}

	/// <summary>
	/// Order is the constraint's position among the skeleton's constraints when they are updated.
	/// </summary>
	public interface IConstraint : IUpdatable {
		int Order { get; }
	}

	public interface IHasRendererObject {
		object RendererObject { get; set; }
	}

	public interface ISlotTimeline {
		int SlotIndex { get; }
	}

	public interface IUpdatable {
		void Update ();
	}

	public enum MixBlend {
		Setup = 0,
		First = 1,
		Replace = 2,
		Add = 3,
	}

	public enum MixDirection {
		In = 0,
		Out = 1,
	}

	public enum PositionMode {
		Fixed = 0,
		Percent = 1,
	}

	public enum RotateMode {
		Tangent = 0,
		Chain = 1,
		ChainScale = 2,
	}

	public enum SpacingMode {
		Length = 0,
		Fixed = 1,
		Percent = 2,
	}

	public enum TextureFilter {
		Nearest = 0,
		Linear = 1,
		MipMap = 2,
		MipMapNearestNearest = 3,
		MipMapLinearNearest = 4,
		MipMapNearestLinear = 5,
		MipMapLinearLinear = 6,
	}

	public interface TextureLoader {
		void Load (AtlasPage page, string path);
		void Unload (object texture);
	}

	public enum TextureWrap {
		MirroredRepeat = 0,
		ClampToEdge = 1,
		Repeat = 2,
	}

	/// <summary>
	/// Apply applies the timeline from lastTime to time, weighted by alpha. It collects any events
	/// in that interval into events. PropertyId identifies the animated property so that timelines
	/// on the same property can be mixed.
	/// </summary>
	public interface Timeline {
		void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha, MixBlend blend, MixDirection direction);
		int PropertyId { get; }
	}

	internal enum TimelineType {
		Rotate = 0,
		Translate = 1,
		Scale = 2,
		Shear = 3,
		Attachment = 4,
		Color = 5,
		Deform = 6,
		Event = 7,
		DrawOrder = 8,
		IkConstraint = 9,
		TransformConstraint = 10,
		PathConstraintPosition = 11,
		PathConstraintSpacing = 12,
		PathConstraintMix = 13,
		TwoColor = 14,
	}

	/// <summary>
	/// This is a flags enum. OnlyTranslation (7) is NoRotationOrReflection (1) plus NoScale (2)
	/// plus bit 4. NoScaleOrReflection (6) is NoScale plus bit 4. Bit 4 has no name of its own.
	/// </summary>
	[System.Flags]
	public enum TransformMode {
		Normal = 0,
		OnlyTranslation = 7,
		NoRotationOrReflection = 1,
		NoScale = 2,
		NoScaleOrReflection = 6,
	}
}
