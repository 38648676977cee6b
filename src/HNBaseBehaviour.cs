/*
 * Abstract MonoBehaviour base that tracks a three-state phase and caches common component
 * references. Begin and Stop switch the phase and Running reports whether it is RUNNING.
 * CacheReferences fills every cached field at once, while the properties fill each field lazily on
 * first access. End destroys the cached object, or the component's own gameObject when nothing is
 * cached.
 */
using UnityEngine;

public abstract class HNBaseBehaviour : MonoBehaviour
{
    public enum BehaviourPhase
    {
        INITED, RUNNING, STOPPED,
        /// <summary>
        /// The extra names are aliases, so for example Begin, Running, NORMAL and SceneActivated
        /// all equal RUNNING.
        /// </summary>
        Idle = INITED, Constructed = INITED, Begin = RUNNING, Running = RUNNING, NORMAL = RUNNING, SceneActivated = RUNNING, Stop = STOPPED
    }

    protected GameObject objectRef;
    protected Transform transformRef;
    protected Animation animationRef;
    protected Camera cameraRef;
    /// <summary>
    /// Starts as INITED, so Running is false until Begin is called.
    /// </summary>
    protected BehaviourPhase phase = BehaviourPhase.INITED;
	protected AudioSource audioRef;

    protected HNBaseBehaviour()
    {

    }

    //呵呵， 这里的begin跟stop的逻辑， 完全是为了NGUI默认按钮绑定而产生的。
    public virtual void Begin()
    {
        phase = BehaviourPhase.RUNNING;
    }

    public virtual void Stop()
    {
        phase = BehaviourPhase.STOPPED;
    }

    public virtual void End()
    {
        if (objectRef == null)
            Destroy(gameObject);
        else
            Destroy(objectRef);
    }

    protected virtual void CacheReferences()
    {
        objectRef = gameObject;
        transformRef = transform;
        animationRef = animation;
        // These use the legacy component shortcut properties, which are null when the object has
        // no such component.
        cameraRef = camera;
        audioRef = audio;
    }

    public GameObject ObjectRef
    {
        get
        {
            if (objectRef == null) objectRef = this.gameObject;
            return objectRef;
        }
    }
    public Transform TransformRef
    {
        get
        {
            if (transformRef == null) transformRef = this.transform;
            return transformRef;
        }
    }
    public Animation AnimationRef
    {
        get
        {
            if (animationRef == null) animationRef = this.animation;
            return animationRef;
        }
    }

    public Camera CameraRef
    {
        get
        {            
            // A null result is not kept, so an object without a camera repeats the lookup on every
            // access.
            if (cameraRef == null) cameraRef = this.camera;
            return cameraRef;
        }
    }

    public bool Running
    {
        get
        {
            return (phase == BehaviourPhase.RUNNING);
        }
    }
	
	
}
