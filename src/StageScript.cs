/*
 * Runs a stage that previews character avatars with their parts and animations across three
 * switchable scenes. Start scans the characters folder under the data path into an XML index,
 * creates one StageAvatarController per avatar element and passes the avatar names to a MainView.
 * It then selects the female avatar and the saloon scene. Most public methods forward to the
 * selected avatar controller, so they need Start to have run. currentScene and currentAvatar
 * together decide which per-scene transform from StageSettings is applied to the visible avatar.
 */
#region

using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Path = System.IO.Path;

#endregion

public class StageScript : MonoBehaviour
{
    private const string DEFAULT_CUBMAP_PATH = "Toon Shading/Sources/Textures/toony_lighting_skin";
    private const string SKIN_CUBMAP_PATH = "Toon Shading/Sources/Textures/ToonmapWhite";
    /// <summary>
    /// Element name that the index uses for an avatar's animation category.
    /// </summary>
    public static readonly string ANIMATION_NODE = "animation";
    public GameObject SaloonScene;
    public GameObject ChallengeScene;
    public GameObject DuelScene;
    private string currentScene;

    /// <summary>
    /// Static and rebuilt on every Start; it is keyed by the same scene names that SetScene and
    /// UpdateAvatarPosition take.
    /// </summary>
    public static Dictionary<string, GameObject> sceneDict;
    private Dictionary<string, StageAvatarController> avatarControllerDict;

    private StageAvatarController currentAvatar;

    public static StageScript instance;

    public static bool additionalAnim;
    /// <summary>
    /// Seeded with only the "female" and "male" keys; ConstructIndex appends asset paths of .anim
    /// files under these keys, so an avatar of any other name that has .anim files fails the
    /// lookup.
    /// </summary>
    private Dictionary<string, List<string>> _animExtFilesList = new Dictionary<string, List<string>>()
    {
        {
            "female",
            new List<string>() {}
        },
        {
            "male",
            new List<string>() {}
        },
    };

    public Cubemap defaultCubeMap { get; private set; }
    public Cubemap skinCubeMap { get; private set; }

    /// <summary>
    /// Returns the same dictionary instance, so callers see the paths ConstructIndex added and can
    /// change the lists.
    /// </summary>
    public Dictionary<string, List<string>> animExtFileList
    {
        get { return _animExtFilesList; }
    }

    // Use this for initialization
    public void Start()
    {
        sceneDict = new Dictionary<string, GameObject>
        {
            {"SaloonScene", SaloonScene},
            {"ChallengeScene", ChallengeScene},
            {"DuelScene", DuelScene},
        };


        instance = this;
        defaultCubeMap = Resources.Load(DEFAULT_CUBMAP_PATH, typeof (Cubemap)) as Cubemap;
        skinCubeMap = Resources.Load(SKIN_CUBMAP_PATH, typeof (Cubemap)) as Cubemap;
        
        //init avatar info construct from local, 索引保存在xml中，索引中包括外部动画文件目录（animExtFileList）
        var indexXml = ConstructIndex();
        // This is the root element that ConstructIndex appends at its end.
        var avatarsNode = indexXml.SelectSingleNode("avatars");

        avatarControllerDict = new Dictionary<string, StageAvatarController>();

        var mainView = gameObject.AddComponent<MainView>();
        var avatarArr = new List<string>();
        // Each child element of avatars is one avatar; its name becomes both the dictionary key
        // and a MainView entry, and its subtree is handed to the controller.
        foreach (XmlNode avatarNode in avatarsNode.ChildNodes)
        {
            avatarArr.Add(avatarNode.Name);
            var avatarObj = new GameObject();
            var controller = avatarObj.AddComponent<StageAvatarController>();
            controller.PushData(avatarNode);
            avatarControllerDict.Add(avatarNode.Name, controller);
        }

        mainView.avatarArr = avatarArr.ToArray();

        // The dictionary indexer throws if no "female" avatar folder was indexed; currentScene is
        // still null here, so only SetScene below positions the avatar.
        SetCurrentAvatar("female");
        SetScene("SaloonScene");
    }


    // Update is called once per frame
    public void Update()
    {
    }


    public string[] GetCatArr()
    {
        var catArr = currentAvatar.GetCatArr();
        return catArr;
    }


    public List<string> GetAnimCategory()
    {
        return currentAvatar.GetAnimCategory();
    }

    public List<string> GetAnimArr(string category)
    {
        return currentAvatar.GetAnimArr(category);
    }

    public List<string> GetItemArr(string categoryName)
    {
        return currentAvatar.GetItemArr(categoryName);
    }


    public string GetCurrentItemIn(string category)
    {
        return currentAvatar.GetCurrentItemIn(category);
    }

    public void SetAnimLoop(bool loop)
    {
        currentAvatar.SetAnimLoop(loop);
    }

    public void SetCurrentAvatar(string avatarName)
    {
        // Hides the previous avatar's object before showing the new one, so only one avatar is
        // active at a time.
        if (null != currentAvatar)
            avatarControllerDict[currentAvatar.avatarName].gameObject.SetActive(false);

        currentAvatar = avatarControllerDict[avatarName];
        avatarControllerDict[currentAvatar.avatarName].gameObject.SetActive(true);

        UpdateAvatarPosition(currentScene);
    }

    public void UpdateAvatarPosition(string scene)
    {
        // A null or unknown scene name matches no case and leaves the transform unchanged; the
        // lookups are keyed by avatar name, and only "male" and "female" have entries.
        switch (scene)
        {
            case "SaloonScene":
                currentAvatar.avatarObject.transform.localPosition = StageSettings.SaloonAvatarPosition[currentAvatar.avatarName];
                currentAvatar.avatarObject.transform.eulerAngles = StageSettings.SaloonAvatarRotation[currentAvatar.avatarName];
                currentAvatar.avatarObject.transform.localScale = CharacterBaseController.CalculateScale(currentAvatar.avatarName == "female");
                break;
            case "DuelScene":
                currentAvatar.avatarObject.transform.localPosition = StageSettings.DuelAvatarPosition[currentAvatar.avatarName];
                currentAvatar.avatarObject.transform.eulerAngles = StageSettings.DuelAvatarRotation[currentAvatar.avatarName];
                // The duel scene uses a fixed factor of 3.65 times the gender ratio instead of
                // CalculateScale.
                currentAvatar.avatarObject.transform.localScale = Vector3.one * 3.65f * CharacterBaseController.AvatarScaleRatioForGender(currentAvatar.avatarName == "female");
                break;
            case "ChallengeScene":
                currentAvatar.avatarObject.transform.localPosition = StageSettings.ChallengeAvatarPosition[currentAvatar.avatarName];
                currentAvatar.avatarObject.transform.eulerAngles = StageSettings.ChallengeAvatarRotation[currentAvatar.avatarName];
                currentAvatar.avatarObject.transform.localScale = CharacterBaseController.CalculateScale(currentAvatar.avatarName == "female");
                break;
        }
    }

    public void UpdateAvatar(string categoryName, string itemName)
    {
        currentAvatar.UpdateAvatar(categoryName, itemName);
    }

    public void PlayAnimation(int animIndex)
    {
        currentAvatar.PlayAnimation(animIndex);
    }

    public void PlayAnimationByName(string animName)
    {
        // Resolves the name to an index first, then plays through the same path as PlayAnimation.
        var animIndex = currentAvatar.GetAnimationIndex(animName);
        currentAvatar.PlayAnimation(animIndex);
    }

    public void PlayExpressionAnimation(string animName)
    {
        currentAvatar.PlayExpressionAnimation(animName);
    }

    public void PlayAnimationsInLoop(string animName)
    {
        currentAvatar.PlayAnimationsInLoop(animName);
    }

    public void CancelLoop()
    {
        currentAvatar.StopAnimationsInLoop();
    }

    public void SetScene(string scene)
    {
        // On the first call currentScene is null, so no scene is hidden.
        if (currentScene != null) sceneDict[currentScene].gameObject.SetActive(false);
        sceneDict[scene].gameObject.SetActive(true);
        // The avatar is placed using the scene argument, before currentScene is updated.
        UpdateAvatarPosition(scene);
        currentScene = scene;
    }


    private XmlDocument ConstructIndex()
    {

        var index = "characters";
        // The scanned root is <dataPath>/characters, and each subdirectory of it is a possible
        // avatar.
        var junk_path = Path.Combine(Application.dataPath, index);
        var indexDoc = new XmlDocument();
        XmlNode avatarsNode = indexDoc.CreateElement("avatars");

        var avatarArr = Directory.GetDirectories(junk_path);
        foreach (var avatarPath in avatarArr)
        {
            // The avatar name is the lowercased last path segment; a folder counts only if it
            // holds <name>/<name>.fbx, for example characters/Female/female/female.fbx.
            var avatarName = avatarPath.Substring(avatarPath.LastIndexOf(Path.DirectorySeparatorChar) + 1).ToLower();
            if (!File.Exists(Path.Combine(Path.Combine(avatarPath, avatarName), avatarName + ".fbx")))
            {
                continue;
            }

            var avatarNode = indexDoc.CreateElement(avatarName);
            avatarsNode.AppendChild(avatarNode);
            var itemCatPathArr = Directory.GetDirectories(avatarPath);
            foreach (var itemCatPath in itemCatPathArr)
            {
                var itemCatName = itemCatPath.Substring(itemCatPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                // The subfolder named exactly like the lowercased avatar name holds animations,
                // since the comparison is case-sensitive; every other subfolder is an item
                // category.
                if (itemCatName == avatarName)
                {
                    //animation category
                    XmlNode actionCatNode = indexDoc.CreateElement(ANIMATION_NODE);
                    avatarNode.AppendChild(actionCatNode);
                    var actionFileArr = Directory.GetFiles(itemCatPath);
                    string curName = null;
                    XmlElement subCategoryNode = null;

                    foreach (var actionFile in actionFileArr)
                    {
                        if (actionFile.EndsWith("meta")) continue;
                        // Splitting on '.' takes the first part as the name and the second as the
                        // extension, so a name with an extra dot yields the wrong extension.
                        var nameArr = actionFile.Substring(actionFile.LastIndexOf(Path.DirectorySeparatorChar) + 1).Split('.');
                        var fileName = nameArr[0];
                        var extend = nameArr[1];
                        if (fileName != avatarName && fileName.Contains("@"))
                        {
                            var name = fileName.Split('@')[1];
                            var namesDivided = name.Split('_');
                            if (namesDivided.Length >= 2)
                            {
                                var subCategory = namesDivided[0]; //anim, expression,

                                // A subcategory element is appended when a different prefix
                                // starts, so grouping follows the listing order, and a prefix that
                                // appears in two separate runs gets two sibling elements.
                                if (subCategory != curName)
                                {
                                    if (subCategoryNode != null)
                                        actionCatNode.AppendChild(subCategoryNode);
                                    curName = subCategory;
                                    subCategoryNode = indexDoc.CreateElement(subCategory);
                                }
                                var actionNode = indexDoc.CreateElement(name);
                                subCategoryNode.AppendChild(actionNode);

                                // For .anim files, the path from "Assets/" onward is also recorded
                                // in animExtFileList under the avatar's name.
                                if ("anim" == extend)
                                {
                                    var capture = Regex.Match(actionFile, "Assets/.*");
                                    if (capture.Success)
                                    {
                                        animExtFileList[avatarName].Add(capture.Value);
                                    }
                                }
                            }
                        }
                    }
                    // The last subcategory has no following change to trigger its append, so it is
                    // appended here.
                    if (subCategoryNode != null)
                        actionCatNode.AppendChild(subCategoryNode);
                }
                else
                {
                    XmlNode itemCatNode = indexDoc.CreateElement(itemCatName);
                    avatarNode.AppendChild(itemCatNode);

                    // Each item is a subfolder holding <item>/<item>.fbx; folders without that
                    // file are ignored.
                    var itemDirArr = Directory.GetDirectories(itemCatPath);
                    foreach (var itemDir in itemDirArr)
                    {
                        var itemDirName = itemDir.Substring(itemDir.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                        var fbxPath = Path.Combine(itemDir, itemDirName + ".fbx");
                        if (File.Exists(fbxPath))
                        {
                            var itemNode = indexDoc.CreateElement(itemDirName);
                            itemCatNode.AppendChild(itemNode);
                            var texturePath = Path.Combine(itemDir, "textures");
                            if (Directory.Exists(texturePath))
                            {
                                var itemTexturesArr = Directory.GetFiles(texturePath);
                                foreach (var itemTexturePath in itemTexturesArr)
                                {
                                    // Meta and psd files are skipped; the other texture files
                                    // whose names start with the item folder name become elements
                                    // named with the full file name, extension included.
                                    if (itemTexturePath.EndsWith("meta") || itemTexturePath.EndsWith("psd")) continue;
                                    var textureName = itemTexturePath.Substring(itemTexturePath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                                    if (textureName.StartsWith(itemDirName))
                                    {
                                        var itemTextureNode = indexDoc.CreateElement(textureName);
                                        itemNode.AppendChild(itemTextureNode);
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        // avatars becomes the document root only after it has been filled.
        indexDoc.AppendChild(avatarsNode);
        return indexDoc;
    }
}
