/*
 * Test GUI that draws a column of buttons, one per count in genNum. Pressing one starts a
 * coroutine that broadcasts that many mock gang chat messages, numbered from 1, one every 0.1
 * seconds. isSendingFlag ignores further presses until the running batch finishes.
 */
using UnityEngine;
using System.Collections;

public class GangChatTool : MonoBehaviour
{
    private static readonly float BUTTON_HEIGHT = 100f;
    private static readonly Rect ButtonRect =
        new Rect(Screen.width*0.8f, Screen.height*0.1f, Screen.width*0.2f, BUTTON_HEIGHT);

    private bool isSendingFlag;

    private int[] genNum = new[] {1, 10, 50, 100, 200};

    private void OnGUI()
    {
        DrawTextGenerator();
    }

    private void DrawTextGenerator()
    {
        var tmpRect = ButtonRect;
        for (var i = 0; i < genNum.Length; i++)
        {
            // Each area is offset from the top of ButtonRect by i*BUTTON_HEIGHT, so the button for
            // index 2 sits 200 pixels below the first.
            tmpRect = new Rect(tmpRect.x, ButtonRect.y + i*BUTTON_HEIGHT, tmpRect.width, tmpRect.height);
            GUILayout.BeginArea(tmpRect);
            if (GUILayout.Button(genNum[i].ToString(),
                GUILayout.Width(GenericTestingTools.BUTTON_WIDTH), GUILayout.Height(BUTTON_HEIGHT)))
            {
                if (!isSendingFlag)
                    StartCoroutine(SendMessageCo(genNum[i]));
            }
            GUILayout.EndArea();
        }
    }


    private IEnumerator SendMessageCo(int count)
    {
        isSendingFlag = true;
        for (var i = 0; i < count; i++)
        {
            Messenger.Broadcast(MessengerEventType.MOCK_GANG_CHAT_MESSAGE, (i + 1).ToString());
            yield return new WaitForSeconds(0.1f);
        }
        isSendingFlag = false;
    }
}
