/*
 * Offers scene actions that each take an optional GameObject and fall back to defaultTarget when
 * it is null. Clone, Delete, DeleteAClone, Hide and Show look the object up again by name with
 * GameObject.Find, so they act on an active object with that name rather than on the passed
 * reference. Create instead instantiates the given reference directly. Failures are reported with
 * Debug.LogError instead of exceptions. PlayAnimation plays a named clip on this object's
 * Animation component after checking it exists.
 */
using UnityEngine;

[System.Serializable]
public class CommonAnimationCallbacks : MonoBehaviour
{
	public GameObject defaultTarget;
	
	public virtual void  Create (GameObject objectToCreate)
	{
		if (objectToCreate != null) {
			// No scene lookup is done here, so a reference that is not in the scene, such as a
			// prefab, can still be instantiated.
			Object.Instantiate(objectToCreate);
		} else {
			if (defaultTarget != null) {
				Object.Instantiate(defaultTarget);
			} else {
				Debug.LogError("Can not found any specific object to create.");
			}
		}
	}
	
	public virtual void  Clone (GameObject objectToClone)
	{
		GameObject cloningTarget = null;
		if (objectToClone != null) {
			// Because the lookup is by name, any active object sharing that name may be the one
			// copied, and an inactive one is not found.
			cloningTarget = GameObject.Find(objectToClone.name);
		} else {
			if (defaultTarget != null) {
				cloningTarget = GameObject.Find(defaultTarget.name);
			} else {
				Debug.LogError("Can not found any specific object to clone.");
				return ;
			}
		}
		if (cloningTarget != null) {
			Object.Instantiate(cloningTarget);
		} else {
			Debug.LogError("Can not found any specific object to clone.");
		}
	}
	
	public virtual void  Delete (GameObject objectToDelete)
	{
		GameObject deletingTarget = null;
		if (objectToDelete != null) {
			deletingTarget = GameObject.Find(objectToDelete.name);
		} else {
			if (defaultTarget != null) {
				deletingTarget = GameObject.Find(defaultTarget.name);
			} else {
				Debug.LogError("Can not found any specific object to delete.");
				return ;
			}
		}
		
		if (deletingTarget != null) {
			// DestroyImmediate removes the object at once rather than at the end of the frame.
			Object.DestroyImmediate(deletingTarget);
		} else {
			Debug.LogError("Can not found any specific object to delete.");
		}
	}
	
	public virtual void  DeleteAClone (GameObject cloneToDelete)
	{
		GameObject deletingTarget = null;
		if (cloneToDelete != null) {
			// Instantiate names copies by appending "(Clone)" to the source name, so a source
			// named "Crate" gives "Crate(Clone)", matching a copy made by Clone or Create.
			deletingTarget = GameObject.Find(cloneToDelete.name + "(Clone)");
		} else {
			if (defaultTarget != null) {
				deletingTarget = GameObject.Find(defaultTarget.name + "(Clone)");
			} else {
				Debug.LogError("Can not found any specific object to delete.");
				return ;
			}
		}
		
		if (deletingTarget != null) {
			Object.DestroyImmediate(deletingTarget);
		} else {
			Debug.LogError("Can not found any specific object to hide.");
		}
	}
	
	public virtual void  Hide (GameObject objectToHide)
	{
		GameObject hidingTarget = null;
		if (objectToHide != null) {
			hidingTarget = GameObject.Find(objectToHide.name);
		} else {
			if (defaultTarget != null) {
				hidingTarget = GameObject.Find(defaultTarget.name);
			} else {
				Debug.LogError("Can not found any specific object to hide.");
				return ;
			}
		}
		
		if (hidingTarget != null) {
			// Only the Renderer is turned off, so the object stays active and Show can still find
			// it by name.
			hidingTarget.renderer.enabled = false;
		} else {
			Debug.LogError("Can not found any specific object to hide.");
		}
	}
	
	public virtual void  Show (GameObject objectToShow)
	{
		GameObject showingTarget = null;
		if (objectToShow != null) {
			showingTarget = GameObject.Find(objectToShow.name);
		} else {
			if (defaultTarget != null) {
				showingTarget = GameObject.Find(defaultTarget.name);
			} else {
				// With no default, showingTarget stays null and the check below logs a second
				// error.
				Debug.LogError("Can not found any specific object to show.");
			}
		}
		if (showingTarget != null) {
			showingTarget.renderer.enabled = true;
		} else {
			Debug.LogError("Can not found any specific object to hide.");
		}
	}
	
	public virtual void  PlayAnimation (string animationName)
	{
		// Indexing the Animation component by an unknown clip name yields null, which is checked
		// before Play.
		if (animation[animationName] != null) {
			animation.Play(animationName);
		} else {
			Debug.LogError("Can not found any animation clip named " + animationName + ".");
		}
	}
}
