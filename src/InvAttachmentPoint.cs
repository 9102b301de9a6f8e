using UnityEngine;

/// <summary>
/// This script allows you to attach multiple models together 
/// similar to equipping an item in some RPG games.
/// Attaching this script to objects will allow you to parent
/// a GameObject to it -- equiping a new item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	/// <summary>
	/// Slot that this attachment point represents.
	/// </summary>

	public InvBaseItem.Slot slot;

	/// <summary>
	/// Remembers the last prefab so that repeated calls with it keep the existing child.
	/// </summary>
	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified child (prefab) to this attachment point.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// The same prefab again does nothing and returns the current child. Passing null only
		// destroys the current child.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// Destroy the previous child
			if (mChild != null) Object.Destroy(mChild);

			if (mPrefab != null)
			{
				Transform mTrans = transform;
				
				// Instantiate a new child
				mChild = Object.Instantiate(mPrefab, mTrans.position, mTrans.rotation);
				Transform t = mChild.transform;

				// Set the parent
				t.parent = mTrans;

				// Reset the transform values and make them match the position you want
				t.localPosition = Vector3.zero;
				// This reset makes the child take the attachment point's pose and scale, whatever
				// transform the prefab was saved with.
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
