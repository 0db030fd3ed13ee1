/*
 * The callback signature that receives one Spine animation event.
 */
namespace Spine.Unity.Playables {
	public delegate void SpineEventDelegate (Event e);
}
