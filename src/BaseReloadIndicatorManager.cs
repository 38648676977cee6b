/*
 * Routes reload-indicator taps. Awake stores the newest manager in the static instance. Begin
 * subscribes to UI events and End unsubscribes. Any event name ending in "_<number>" is sent,
 * according to reloadingStyle, either to a normal reload for that index or to the speed-loader
 * callback. The indicator creation and normal reload methods are empty here.
 */
using UnityEngine;

public class BaseReloadIndicatorManager : HNBaseBehaviour
{
    public enum ReloadingStyle {
        NORMAL = 0,
        SPEED_LOADER = 1,
    };

    public delegate void SpeedLoadCallback();

    public ReloadingStyle reloadingStyle = ReloadingStyle.NORMAL;
    public SpeedLoadCallback speedLoadCallback = null;

    public static BaseReloadIndicatorManager instance;

    public float scale = 1;

    public void Awake()
    {
        instance = this;
    }

    public virtual void Start()
    {
        // Set in Start, so it stays 1 until then.
        scale = Misc.Scale(Camera.main);
    }

    public override void Begin()
    {
        base.Begin();
        AddEventListener();
    }

    public override void End()
    {
        RemoveEventListener();
        base.End();
    }

    public virtual void AddEventListener() {
        Messenger.AddListener<string>(MessengerEventType.UI_EVENT, HandleUIEvent);
    }

    public virtual void RemoveEventListener() {
        Messenger.RemoveListener<string>(MessengerEventType.UI_EVENT, HandleUIEvent);
    }

    public virtual void HandleUIEvent(string eventName)
    {
        // "reload_3" yields 3. "reload" or "reload_x" is ignored. Every UI_EVENT name with a
        // numeric last part counts as a tap.
        string[] parts = eventName.Split(new char[]{"_"[0]});
        int spriteIndex = 0;
        if (parts.Length > 1 && int.TryParse(parts[parts.Length - 1], out spriteIndex))
        {
            OnReloadIndicatorTapped(spriteIndex);
        }
    }

    public virtual void EnableBulletIndicator(UIButton bullet, bool enabled)
    {
        BaseReloadIndicatorController reloadController = bullet.GetComponent<BaseReloadIndicatorController>();
        reloadController.Enable(enabled);
    }

    public virtual void CreateIndicators(Transform[] bulletArr)
    {
    }

    public virtual void RemoveIndicators()
    {
    }

    public virtual void OnReloadIndicatorTapped(int index)
    {
        switch (reloadingStyle)
        {
            case ReloadingStyle.NORMAL:
                PerformNormalReload(index);
                break;
            case ReloadingStyle.SPEED_LOADER:
                PerformSpeedReload(index);
                break;
            default:
                HNDebug.LogError("Invalid value of reloadingStyle: " + reloadingStyle);
                break;
        }
    }

    protected virtual void PerformNormalReload(int index)
    {

    }

    protected virtual void PerformSpeedReload(int index)
    {
        // A speed reload ignores the index and does nothing when no callback is assigned.
        if (speedLoadCallback != null)
        {
            speedLoadCallback();
        }
    }
}
