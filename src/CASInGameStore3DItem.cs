/*
 * Keeps two saved local transforms for a 3D preview item, one for the "for me" view and one for
 * the opponent view, and applies either on request. Because the component runs in edit mode,
 * ticking a copy flag in the inspector captures the current transform into the matching slot on
 * the next LateUpdate. The flag is then cleared, so each flag acts as a one-shot button.
 */
using UnityEngine;

[System.Serializable]
public class ItemTransform
{
    public Vector3 localPosition;
    public Vector3 localRotation;
    public Vector3 localScale;
}

/// <summary>
/// Controls the transform of the items shown in the 3D preview box.
/// </summary>
[ExecuteInEditMode]
public class CASInGameStore3DItem : MonoBehaviour
{
    public ItemTransform forMeTransform;
    public bool copyToMyTransform;

    public ItemTransform forOpponentTransform;
    public bool copyToOpponentTransform;

    private void CopyToMyTransform()
    {
        forMeTransform.localPosition = transform.localPosition;
        // Rotation is stored as Euler angles and rebuilt with Quaternion.Euler in AdjustTransform.
        forMeTransform.localRotation = transform.localRotation.eulerAngles;
        forMeTransform.localScale = transform.localScale;
    }

    private void CopyToOpponentTransform()
    {
        forOpponentTransform.localPosition = transform.localPosition;
        forOpponentTransform.localRotation = transform.localRotation.eulerAngles;
        forOpponentTransform.localScale = transform.localScale;
    }

    void LateUpdate()
    {
        if (copyToMyTransform)
        {
            CopyToMyTransform();
            copyToMyTransform = false;
        }

        if (copyToOpponentTransform)
        {
            CopyToOpponentTransform();
            copyToOpponentTransform = false;
        }
    }

    /// <summary>
    /// True applies the "for me" slot and false the opponent slot; position, rotation and scale are
    /// all overwritten.
    /// </summary>
    public void AdjustTransform(bool forMe)
    {
        if (forMe)
        {
            transform.localPosition = forMeTransform.localPosition;
            transform.localRotation = Quaternion.Euler(forMeTransform.localRotation);
            transform.localScale = forMeTransform.localScale;
        }
        else
        {
            transform.localPosition = forOpponentTransform.localPosition;
            transform.localRotation = Quaternion.Euler(forOpponentTransform.localRotation);
            transform.localScale = forOpponentTransform.localScale;
        }
    }
}
