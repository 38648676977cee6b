using UnityEngine;

/// <summary>
/// Makes one element of an alert dialog from its prefab in AlertDialogConstants. Buttons are
/// named "Button_" or, with the wampum icon, "ImageButton_" plus their title, and the input
/// "Input", since the dialog tells its clickable elements apart by these names.
/// </summary>
public class DialogPrimitiveBaseCreator : MonoBehaviour
{
	private ElementPrimitiveType primitiveType;
	private string content;

	/// <summary>
	/// Null for a type that has no prefab.
	/// </summary>
	public static DialogPrimitiveBaseCreator Instantiate(ElementPrimitiveType type, string content, Transform dialogTrans, Transform parent)
	{
		string path = PrefabPath(type);
		if (path == null)
		{
			return null;
		}

		GameObject go = Instantiate(Resources.Load(path)) as GameObject;
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;

		DialogPrimitiveBaseCreator creator = go.GetComponent<DialogPrimitiveBaseCreator>();
		if (creator == null)
		{
			creator = go.AddComponent<DialogPrimitiveBaseCreator>();
		}
		creator.primitiveType = type;
		creator.content = content;
		return creator;
	}

	private static string PrefabPath(ElementPrimitiveType type)
	{
		switch (type)
		{
		case ElementPrimitiveType.TITLE:
			return AlertDialogConstants.TITLE_PREFAB_PATH;
		case ElementPrimitiveType.MESSAGE:
			return AlertDialogConstants.MESSAGE_PREFAB_PATH;
		case ElementPrimitiveType.TUTORIAL_GUY_MESSAGE:
			return AlertDialogConstants.TUTORIAL_GUY_MESSAGE_PREFAB_PATH;
		case ElementPrimitiveType.INPUT:
			return AlertDialogConstants.INPUT_PREFAB_PATH;
		case ElementPrimitiveType.BUTTON:
			return AlertDialogConstants.BUTTON_PREFAB_PATH;
		case ElementPrimitiveType.WAMPUM_BUTTON:
			return AlertDialogConstants.WAMPUM_BUTTON_PREFAB_PATH;
		default:
			return null;
		}
	}

	/// <summary>
	/// Fills the element in and returns it. For an input the content is the hint, shown until the
	/// player types.
	/// </summary>
	public Transform CreatePrimitive(object context)
	{
		switch (primitiveType)
		{
		case ElementPrimitiveType.INPUT:
			gameObject.name = "Input";
			GetComponentInChildren<UIInput>().defaultText = content;
			break;
		case ElementPrimitiveType.BUTTON:
			gameObject.name = "Button_" + content;
			HNLocalizationUtils.SetUILabelText(GetComponentInChildren<UILabel>(), content);
			break;
		case ElementPrimitiveType.WAMPUM_BUTTON:
			gameObject.name = "ImageButton_" + content;
			HNLocalizationUtils.SetUILabelText(GetComponentInChildren<UILabel>(), content);
			break;
		default:
			HNLocalizationUtils.SetUILabelText(GetComponentInChildren<UILabel>(), content);
			break;
		}
		return transform;
	}
}
