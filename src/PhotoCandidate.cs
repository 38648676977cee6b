/*
 * One pending avatar photo request: the character, the avatar to pose, the output path, an
 * animation key and the callback. IsAvailable is false while the avatar's dressing is still
 * generating. UnspawnAvatar hands the avatar object back through AppController and always returns
 * true.
 */
using UnityEngine;

public class PhotoCandidate
{
    public PhotoCandidate(long _characterId, Photographer.OnPhotoTaken _callback, AvatarComponents _avatar,
        string _photoFilePath, string _animClipNameKey)
    {
        characterId = _characterId;
        callback = _callback;
        avatar = _avatar;
        photoFilePath = _photoFilePath;
        animClipNameKey = _animClipNameKey;
        // animMask starts false and is the only property settable after construction.
        animMask = false;
    }

    public long characterId { get; private set; }

    public Photographer.OnPhotoTaken callback { get; private set; }

    public AvatarComponents avatar { get; private set; }

    public string photoFilePath { get; private set; }

    public string animClipNameKey { get; private set; }

    public bool animMask { get; set; }

    public bool UnspawnAvatar()
    {
        AppController.instance.UnspawnAvatar(avatar.AvatarObject);
        return true;
    }

    public bool IsAvailable
    {
        get
        {
            return !avatar.dressing.IsGenerating;
        }
    }
}
