/*
 * Sign-up HUD view with a hint part and an input part that share a slot near the top of the
 * screen. It swaps them with a two-stage iTween slide and forwards confirm clicks to
 * SignUp2DScene. Awake hooks every child collider's click to OnClick. Start places the hint part
 * in view and the input part hidden.
 */
using System.Collections;
using UnityEngine;

public class SignUp2DViewController : HNViewController
{
    public SignUp2DScene scene;

    public GameObject hintPart;
    public GameObject inputPart;

    private Vector3 partShowPosition;
    private Vector3 partHidePosition;

    public UIInput inputScript;

    public UICamera renderCamera;

    public override void Awake()
    {
        base.Awake();

        // Prepare events.
        BoxCollider[] colliders=gameObject.GetComponentsInChildren<BoxCollider>();
        // Every child with a BoxCollider gets this handler; OnClick acts only on the confirm
        // button.
        foreach(BoxCollider c in colliders)
            UIEventListener.Get (c.gameObject).onClick = OnClick;


        // Enable input.
        shouldResponse = true;
    }

    public void Start()
    {
        // Half the GUI viewport height. Show and hide positions are 2 and 92 units above it, so a
        // hidden part sits 90 units higher.
        float ASPECT_RATIO = GameUtils.GUI_VIEW_PORT_HEIGHT / 2f;
        this.partShowPosition = new Vector3(0, ASPECT_RATIO + 2, 0);
        this.partHidePosition = new Vector3(0, ASPECT_RATIO + 92, 0);

        hintPart.transform.localPosition = partShowPosition;
        inputPart.transform.localPosition = partHidePosition;
    }

    public void SwitchParts(bool direction, float duration)
    {
        // true moves the hint part out first; false moves the input part out first.
        GameObject go = (direction ? hintPart : inputPart);

        Hashtable hash = new Hashtable();
        hash["direction"] = direction;
        // Each stage takes half the total, so 1.2 s becomes two 0.6 s moves.
        hash["duration"] = duration / 2;

        // When this first move ends, iTween calls OnFirstPartComplete on this gameObject with the
        // hash.
        iTween.MoveTo(
            go
        , iTween.Hash(
            "position", partHidePosition
            , "islocal", true
            , "time", duration / 2
            , "oncomplete", "OnFirstPartComplete"
            , "oncompleteparams", hash
            , "oncompletetarget", base.gameObject
            )
        );
    }

    public void OnFirstPartComplete(Hashtable param)
    {
        bool direction = (bool)param["direction"];
        // The second stage brings in the opposite part from the one moved out.
        GameObject go = (direction ? inputPart : hintPart);

        iTween.MoveTo(
            go
        , iTween.Hash(
            "position", partShowPosition
            , "islocal", true
            , "time", (float)param["duration"]
            )
        );
    }

    public void OnClick(GameObject go)
    {
        if (go.name != "Button - Confirm") return;


        // Stats.
        GamePlayState.UpdateAction(go, GamePlayState.ACTION.CONFIRM);

        // Send message.
        string nameString = inputScript.text;
        this.scene.OnConfirm(nameString);
    }

    public void ForceKeyboardToShow()
    {
        HNDebug.Log("[SignUp2DViewController ForceKeyboardToShow]");
        // Selecting the input through NGUI's UICamera gives it focus, which brings up the
        // on-screen keyboard on devices.
        UICamera.selectedObject = this.inputScript.gameObject;
    }
}
