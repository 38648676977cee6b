/*
 * Draws the ammo HUD as a row of bullet sprites. InitBulletHUD has to run first: it instantiates
 * one sprite per bullet, fixes the full and empty sprite names and shows every bullet as full. The
 * other methods then switch single sprites between the full name and the empty "_frame" name. The
 * sprites are destroyed together with the manager.
 */
using UnityEngine;

public class BaseBulletManager : MonoBehaviour
{
    private const string BULLET_FRAME_SUFFIX = "_frame";

    public GameObject bulletPrefab;
    public string bulletSpriteName;

    private string emptyBulletSpriteName;
    
    /// <summary>
    /// Starts empty, so the loops in the other methods do nothing before InitBulletHUD runs.
    /// </summary>
    private UISprite[] bulletArr = new UISprite[0];
    private float bulletDistance = 15;

    private static Vector3 DEFAULT_BULLET_SIZE_FOR_BULLET_ITEM = new Vector3(9, 27, 1);
    private static Vector3 RIFLE_BULLET_SIZE_FOR_BULLET_ITEM = new Vector3(7, 30, 1);

    public void OnDestroy()
    {
        for (int i = 0; i < bulletArr.Length; i++)
        {
            UISprite bullet = bulletArr[i];
            if (bullet) {
                Destroy(bullet.gameObject);
            }
        }
        bulletArr = null;
        bulletPrefab = null;
    }

    public void Update()
    {
    }

    public void InitBulletHUD(int bulletNumber)
    {
        bulletArr = new UISprite[bulletNumber];

        float localPositionX = 0;
        for (int i = 0; i < bulletNumber; i++)
        {
            GameObject bulletInst = Instantiate(bulletPrefab) as GameObject;
            bulletInst.transform.parent = this.gameObject.transform;
            // Bullets are spaced by bulletDistance. With three bullets, x is 0, 15 and 30.
            bulletInst.transform.localPosition = new Vector3(localPositionX, 0, 0);
            bulletArr[i] = bulletInst.GetComponent<UISprite>();
            InitBulletImage(i);
            SetBulletImage(i, false);
            localPositionX += bulletDistance;
        }
    }

    public void InitBulletImage(int index) {
        UISprite bullet = bulletArr[index];

        // A name set in the inspector overrides the prefab's sprite name. Otherwise the prefab's
        // name is adopted. Because the field is written back, every later bullet reuses the first
        // bullet's name.
        if (!string.IsNullOrEmpty(bulletSpriteName)) {
            bullet.spriteName = bulletSpriteName;
        }
        bulletSpriteName = bullet.spriteName;
        emptyBulletSpriteName = bulletSpriteName + BULLET_FRAME_SUFFIX;

        bullet.MakePixelPerfect();

        // A three-part name such as a_b_c gets the empty sprite a_b_frame rather than a_b_c_frame.
        // Its scale is set from the player's duel weapon slug: the rifle size for slugs ending in
        // rifle or scope, the default size otherwise. This replaces the pixel-perfect size set
        // above.
        string[] parts = bulletSpriteName.Split(new char[]{'_'});
        if (parts.Length == 3)
        {
            emptyBulletSpriteName =  parts[0] + "_" + parts[1] + BULLET_FRAME_SUFFIX;
            string weaponSlug = DuelContext.instance.myData.Duel_weapon_item.Slug;
            bullet.cachedTransform.localScale = (weaponSlug.EndsWith("rifle") || weaponSlug.EndsWith("scope")) ? RIFLE_BULLET_SIZE_FOR_BULLET_ITEM : DEFAULT_BULLET_SIZE_FOR_BULLET_ITEM;
        }
    }

    public void SetBulletImage(int index, bool empty) {
        // Indexes at or past the bullet count are ignored.
        if (index < bulletArr.Length) {
            UISprite bullet = bulletArr[index];
            bullet.spriteName = empty ? emptyBulletSpriteName : bulletSpriteName;
        }
    }

    public void AddOneBullet(int bulletIndex)
    {
        SetBulletImage(bulletIndex, false);
    }
    
    public void RemoveOneBullet(int bulletIndex)
    {
        SetBulletImage(bulletIndex, true);
    }

    public void AddAllBullets()
    {
        for (int i = 0; i < bulletArr.Length; i++)
        {
            SetBulletImage(i, false);
        }
    }

    public void RemoveBullets(int num)
    {
        // Empties bullets from the end of the row. With six bullets and num 2, indexes 5 and 4 are
        // emptied. A num larger than the count empties them all.
        for (int i = bulletArr.Length - 1; i >= 0 && num > 0; num--, i--)
        {
            SetBulletImage(i, true);
        }
    }

    public void ForceSetBulletNumber(int num)
    {
        for (int i = 0; i < bulletArr.Length; i++)
        {
            // With six bullets and num 4, indexes 0 to 3 show as full and 4 to 5 as empty.
            SetBulletImage(i, i >= num);
        }
    }
}
