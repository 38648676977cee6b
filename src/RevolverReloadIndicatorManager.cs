/*
 * Overlays one tappable reload indicator per revolver chamber. Each bullet's world position is
 * projected through the main camera to the screen and back through the GUI camera. An indicator is
 * enabled when its bullet's renderer is off. Taps count only while the gun is reloading or killed.
 * A normal reload looks for the nearest chamber whose indicator shows its background and rotates
 * every indicator's position by that offset. It then fills that chamber, spins the cylinder by the
 * same offset and keeps the new positions. A speed reload fills every chamber and disables all
 * indicators. The rotation maths assumes exactly six indicators.
 */
using UnityEngine;

public class RevolverReloadIndicatorManager : BaseReloadIndicatorManager
{

    public GameObject indicatorPrefab;
    public WeaponRevolver gun;


    private UIButton[] indicatorArr;
    /// <summary>
    /// Current screen-side slot of each indicator. Index i is where indicator i sits now, updated
    /// after every rotation.
    /// </summary>
    Vector3[] indicatorPosArr;
    // Use this for initialization
    public override void Start()
    {
        gun = (WeaponRevolver)DuelManager.duelScene.player.weapon;
    }

    // Update is called once per frame
    public void Update()
    {

    }

    public void OnDestroy()
    {
        indicatorPrefab = null;
        gun = null;
    }

    public override void CreateIndicators(Transform[] bulletArr)
    {
        if (DuelManager.duelScene == null) return;

        System.Collections.Generic.List<UIButton> indicatorList = new System.Collections.Generic.List<UIButton>();
        UIButton indicatorBtn;
        System.Collections.Generic.List<Vector3> posList = new System.Collections.Generic.List<Vector3>();
        for (int i = 0; i < bulletArr.Length; i++)
        {
            // A copy of the bullet's position, so the projection does not touch the transform.
            Vector3 oriPos = new Vector3(bulletArr[i].position.x, bulletArr[i].position.y, bulletArr[i].position.z);

            //ScreenPoint -> NGUI works
            Vector3 targetPos = DuelManager.duelScene.guiCamera.ScreenToWorldPoint(
                Camera.main.WorldToScreenPoint(oriPos));
            // Flattened onto the GUI plane.
            targetPos.z = 0;

            GameObject go = Instantiate(indicatorPrefab) as GameObject;
            go.name = go.name + "_" + i;
            go.transform.parent = this.gameObject.transform;

            go.transform.position = targetPos;
            go.transform.localScale = Vector3.one * scale;
            indicatorBtn = go.GetComponent<UIButton>();
            // The indicator is enabled when its bullet is not rendered, that is, for an empty
            // chamber.
            EnableBulletIndicator(indicatorBtn, !bulletArr[i].gameObject.renderer.enabled);
            indicatorList.Add(indicatorBtn);
            posList.Add(targetPos);
        }

        indicatorArr = indicatorList.ToArray();
        indicatorPosArr = posList.ToArray();
    }

    public override void RemoveIndicators()
    {
        if (indicatorArr != null && indicatorArr.Length > 0)
        {
            for (int i = 0; i < indicatorArr.Length; i++)
            {
                EnableBulletIndicator(indicatorArr[i], false);
                Destroy(indicatorArr[i].gameObject);
            }
            // Left as empty arrays, so a later tap fails the index check below for any index.
            indicatorArr = new UIButton[0];
            indicatorPosArr = new Vector3[0];
        }
    }



    public override void OnReloadIndicatorTapped(int index)
    {

        // Taps are accepted in RELOADING or KILLED and ignored in every other state.
        if (gun.state != WeaponState.RELOADING && gun.state != WeaponState.KILLED)
        {
            return;
        }
        if (index >= indicatorArr.Length) return;

        UIButton btn = indicatorArr[index];

        if (btn == null) return;

        base.OnReloadIndicatorTapped(index);
    }


    protected override void PerformNormalReload(int index)
    {
        base.PerformNormalReload(index);

        int posMovementIndex = 0;

        //Check right side
        int checkRight = 0;
        // Looks 1 to 3 slots forward for the first chamber showing its background.
        for (int i = 1; i < 4; i++)
        {
            BaseReloadIndicatorController metrics = indicatorArr[(index + i) % 6].GetComponent<BaseReloadIndicatorController>();
            if (metrics.IsShowingBackGround())
            {
                checkRight = i;
                break;
            }
        }

        //Check left side
        int checkLeft = 0;
        // Looks 1 to 3 slots backward; i of 5, 4 and 3 map to offsets -1, -2 and -3.
        for (int i = 5; i > 2; i--)
        {
            BaseReloadIndicatorController metrics = indicatorArr[(index + i) % 6].GetComponent<BaseReloadIndicatorController>();
            if (metrics.IsShowingBackGround())
            {
                checkLeft = i - 6;
                break;
            }
        }

        BaseReloadIndicatorController currentMetrics = indicatorArr[index].GetComponent<BaseReloadIndicatorController>();
        // Nothing to fill: no nearby chamber and the tapped one show a background.
        if (checkRight == 0 && checkLeft == 0 && !currentMetrics.IsShowingBackGround())
        {
            return;
        }

        System.Collections.Generic.List<Vector3> posList = new System.Collections.Generic.List<Vector3>();

        // The nearer side wins, and ties go right. With both offsets 0, which can only happen when
        // the tapped chamber itself shows, this branch runs with a shift of 0. For example,
        // tapping 0 with chambers 2 and 4 showing gives right 2 and left -2, so the right branch
        // shifts every indicator by 2.
        if ((Mathf.Abs(checkRight) <= Mathf.Abs(checkLeft) && checkRight != 0) || checkLeft == 0)
        {
            posMovementIndex = checkRight;
            for (int i = 0; i < indicatorArr.Length; i++)
            {
                // Indicator i takes the slot checkRight behind it. Adding 6 keeps the index
                // non-negative.
                indicatorArr[i].gameObject.transform.position = indicatorPosArr[(i + 6 - checkRight) % 6];
                posList.Add(indicatorArr[i].gameObject.transform.position);
            }
        }
        else
        {
            //checkLeft
            posMovementIndex = checkLeft == 0 ? 0 : checkLeft;
            for (int i = 0; i < indicatorArr.Length; i++)
            {
                // checkLeft is negative, so i - checkLeft is always positive and the modulo stays
                // in range.
                indicatorArr[i].gameObject.transform.position = indicatorPosArr[(i - checkLeft) % 6];
                posList.Add(indicatorArr[i].gameObject.transform.position);
            }

        }
        // The tapped chamber is filled when it shows a background; otherwise the neighbour found
        // above is filled, for example (0+6+2)%6 = 2.
        if (currentMetrics.IsShowingBackGround())
        {
            gun.FillBullet(index);
            EnableBulletIndicator(indicatorArr[index], false);
        }
        else
        {
            gun.FillBullet((index + 6 + posMovementIndex) % 6);
            EnableBulletIndicator(indicatorArr[(index + 6 + posMovementIndex) % 6], false);
        }
        gun.RevolverReloadSpin(posMovementIndex);


        // Stores the rotated layout so the next rotation starts from where the indicators now are.
        indicatorPosArr = posList.ToArray();
        gun.ReloadOneBullet();
    }


    protected override void PerformSpeedReload(int index)
    {
        base.PerformSpeedReload(index);

        // Fills every chamber and disables every indicator before the gun's full reload.
        gun.FillAllBullets();
        if (indicatorArr != null && indicatorArr.Length > 0)
        {
            for (int i = 0; i < indicatorArr.Length; i++)
            {
                EnableBulletIndicator(indicatorArr[i], false);

            }
        }
        gun.ReloadAllBullets();
    }

}
