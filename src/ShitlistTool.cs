/*
 * Draws a single "Remove All" button in the top-right fifth of the screen; pressing it broadcasts
 * REMOVE_ALL_SHITLIST_PEOPLE_MESSAGE with no payload.
 */
using UnityEngine;

public class ShitlistTool : MonoBehaviour
{
    /// <summary>
    /// Fixed from the screen size when the class is first initialized.
    /// </summary>
    static Rect RemoveAllButtonRect = new Rect(Screen.width*0.8f, 0, Screen.width*0.2f, GenericTestingTools.BUTTON_HEIGHT);

    void OnGUI()
    {
        DrawRemoveAllButton();
    }

    void DrawRemoveAllButton()
    {
        GUILayout.BeginArea(RemoveAllButtonRect);
        if (GUILayout.Button("Remove All", GUILayout.Width(GenericTestingTools.BUTTON_WIDTH),
                GUILayout.Height(GenericTestingTools.BUTTON_HEIGHT)))
        {
            Messenger.Broadcast(MessengerEventType.REMOVE_ALL_SHITLIST_PEOPLE_MESSAGE);
        }
        GUILayout.EndArea();
    }
}
