using UnityEngine;

/// <summary>
/// Marks a clipped, draggable panel whose clip range is sized from the scalable UI root by its view
/// controller; it is switched on and off together with the panel's dragging.
/// </summary>
public class UIPanelScalableCliping : MonoBehaviour
{
}
