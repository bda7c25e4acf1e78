using UnityEngine;

public partial class flap : MonoBehaviour {

	/// <summary>
	/// The outbound lerp fraction that keeps the first frame's pace (firstSpeed units a frame).
	/// On arrival at PathB the flight stops and the return is checked after returntime.
	/// </summary>
	float calculateNewSpeeda () {
		float left = Vector3.Distance (Obj.transform.position, PathB.transform.position);
		if (left <= firstSpeed) {
			startgo = false;
			Invoke ("GO", returntime);
			return 1f;
		}
		return firstSpeed / left;
	}

	/// <summary>
	/// The return lerp fraction at the same pace; back at PathA the object idles again.
	/// </summary>
	float calculateNewSpeedb () {
		float left = Vector3.Distance (Obj.transform.position, PathA.transform.position);
		if (left <= firstSpeed) {
			destination = false;
			anim.CrossFade (Idle, AA);
			return 1f;
		}
		return firstSpeed / left;
	}
}
