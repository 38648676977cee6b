/*
 * Shows the end-of-match screen for a two-player table: both avatars playing win, lose or draw
 * clips, plus rematch controls that exchange BJRematchRequestMessage with the server. InitData
 * must run before the scene appears, because SceneDidAppear builds the characters from the stored
 * player and opponent and from the hands-won counts in CASGameContext. A coroutine places each
 * character once CASGameResultSceneView has done its first layout pass, and Destroy is called on
 * the characters when the scene disappears or the level unloads. The opponentLeftToLobby flag is
 * set by a decline, a disconnect or InitData, and it stops the decline message from being sent on
 * leaving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CASGameResultScene : HNNGUIScene 
{
  private CASPlayer player;
  private CASPlayer opponent;

  private CASGameResultCharacter playerCharacter;
  private CASGameResultCharacter opponentCharacter;

  /// <summary>
  /// Room of the finished match. hasValidRoomId treats 0 or less as no room, and that blocks every
  /// rematch message.
  /// </summary>
  public static long roomId = 0;
  /// <summary>
  /// A request stored here is replayed once in SceneDidAppear, and only if its room and sender
  /// match this match's room and opponent.
  /// </summary>
  public static BJRematchRequestMessage cachedRematchMsg = null;

  private static CASGameResultScene instance = null;

  private CASGameResultSceneView sceneView;
  /// <summary>
  /// These categories pass through CASSettings.GetIgnoredCategories, and the result is stripped
  /// from both avatars' dressing before the avatars are built.
  /// </summary>
  private static readonly string[] IGNORED_CATEGORIES = {
      "boots", "bottom", "stocking"};
  private bool opponentLeftToLobby = false;

  public override void SceneDidAppear() {
    base.SceneDidAppear();
    CreateAndShowCharacters();

    // The characters are created first, so the replayed request acts on a built scene. Clearing
    // the cache afterwards keeps it from firing again on a later appearance.
    if (cachedRematchMsg != null &&
        cachedRematchMsg.RoomId == roomId &&
        cachedRematchMsg.PlayerId == opponent.id) {
      OnBJRematchRequestMessage(cachedRematchMsg);
      cachedRematchMsg = null;
    }
  }

  public override void SceneWillDisappear() {
    base.SceneWillDisappear();
    DestroyCharacters();
  }

  public override void OnLevelWillUnload() {
    base.OnLevelWillUnload();
    DestroyCharacters();
  }

  private void DestroyCharacters() {
    if (playerCharacter != null) {
      playerCharacter.Destroy();
    }
    if (opponentCharacter != null) {
      opponentCharacter.Destroy();
    }
  }
 
  private void CreateAndShowCharacters() {
    string animClipName;
    string opponentAnimClipName;
    string avatarType;
    string avatarName;
    Hashtable dressing;
    
    // Hands won alone decide the outcome, and on a draw each side gets a different draw clip. For
    // example, 3 hands against 5 gives the player Result_LoseExpression and the opponent
    // Result_WinExpression.
    if (CASGameContext.handsWonMap[player.id] ==
          CASGameContext.handsWonMap[opponent.id]) {
      animClipName = "Result_DrawExpressionVersion1";
      opponentAnimClipName = "Result_DrawExpressionVersion2";
    } else if(CASGameContext.handsWonMap[player.id] >
          CASGameContext.handsWonMap[opponent.id]) {
      animClipName = "Result_WinExpression";
      opponentAnimClipName = "Result_LoseExpression";
    } else {
      animClipName = "Result_LoseExpression";
      opponentAnimClipName = "Result_WinExpression";
    }

    string opponentClothes = CASMainGameScene.opponent.Clothes;
    // The opponent's clothes arrive as a string and are parsed from its UTF-8 bytes. If parsing
    // fails, the default dressing for the opponent's gender is used, and the local user gets the
    // same fallback below.
    if (!GameUtils.RetrieveAvatarInfo(
        System.Text.Encoding.UTF8.GetBytes(opponentClothes),
        out avatarType, out avatarName, out dressing)) {
      avatarType = opponent.isFemale ? "female" : "male";
      dressing = GameUtils.GetDefaultDressing(opponent.isFemale);
    }

    opponentCharacter = CreateGameResultCharacter(
        opponent.id, avatarType, dressing, false);
    StartCoroutine(ShowCharacter(opponentCharacter,
                                 false,
                                 opponentAnimClipName));

    if (!GameUtils.RetrieveAvatarInfo(
        CASUserContext.dressing, out avatarType, out avatarName, out dressing)) {
      avatarType = player.isFemale ? "female" : "male";
      dressing = GameUtils.GetDefaultDressing(player.isFemale);
    }

    playerCharacter = CreateGameResultCharacter(
        player.id, avatarType, dressing, true);
    StartCoroutine(ShowCharacter(playerCharacter, true, animClipName));
  }

  private CASGameResultCharacter CreateGameResultCharacter(
      long id, string avatarType, Hashtable dressing, bool isMe) {

    string[] ignoredCats = CASSettings.GetIgnoredCategories(IGNORED_CATEGORIES);
    dressing = CASPlayer.FilterOutCategories(dressing, ignoredCats);

    var gameObject = new GameObject(isMe ? "PlayerCharacter" : "OpponentCharacter");
    var character = gameObject.AddComponent<CASGameResultCharacter>();
    
    var avatarObj = AvatarAssetManager.Instance.CreateAvatar(avatarType,
                                                         null,
                                                         dressing,
                                                         Vector3.down,
                                                         Color.gray, new string[] {"Result"});
    

    character.Init(id, avatarObj);
    return character;
  }

  /// <summary>
  /// Polls once per frame until the view has run Resize, because the camera rects are derived from
  /// the resized layout. The local player goes in the bottom rect and the opponent in the top one.
  /// </summary>
  private IEnumerator ShowCharacter(CASGameResultCharacter character,
                                    bool isMe,
                                    string animClipName) {
    if (sceneView == null) {
      sceneView = gameObject.GetComponentInChildren<CASGameResultSceneView>();
    }

    while (!sceneView.IsUpdated()) {
      yield return new WaitForEndOfFrame();
    }

    Rect avatarCameraRect;

    if (isMe) {
      avatarCameraRect = sceneView.GetBottomAvatarCameraRect();
    } else {
      avatarCameraRect = sceneView.GetTopAvatarCameraRect();
    }

    character.PrepareToShow(avatarCameraRect, isMe, animClipName);
  }

  //Used by inspector
  public void OnBack() {
    OnBackToLobby();
  }

  //Used by inspector
  public void OnBackToLobby() {
    // Sends a decline unless there is no room or the opponent already left, then returns to the
    // lobby in every case.
    if (hasValidRoomId() && !opponentLeftToLobby) {
      SendRematchMessage(false);
    }
    HNSceneManager.instance.LoadLevel("CASLobbyScene");
  }

  //Used by inspector
  public void OnAcceptRematch() {
    // Accepting and starting a rematch send the same yes message. They differ only in the
    // indicator shown: preparing table when accepting, waiting when starting.
    if (hasValidRoomId()) {
      SendRematchMessage(true);
      (viewController as CASGameResultSceneViewController).Rematched();
    }
  }


  //Used by inspector
  public void OnRematch() {
    if (hasValidRoomId()) {
      SendRematchMessage(true);
      (viewController as CASGameResultSceneViewController).Rematch();
    } else {
      CASDebug.LogError("Invalid room id, you can't rematch with room id: " +
                        roomId);
    }
  }

  //Message handlers
  public void OnBJRematchRequestMessage(BJRematchRequestMessage msg) {
    // Drops the server's echo of our own request and any request not sent by this opponent.
    if (player.id == msg.PlayerId || opponent.id != msg.PlayerId) {
      return;
    }

    (viewController as CASGameResultSceneViewController).
        OpponentWantsRematch(msg.WantRematch);

    if (!msg.WantRematch) {
      //Opponent no longer want to rematch, mark it in order to prevent
      //sending any rematch message later
      opponentLeftToLobby = true;
    }
  }

  /// <summary>
  /// The server's answer starts the new match: its room id goes to the main game scene and this
  /// scene is popped.
  /// </summary>
  public void OnBJRematchResponseMessage(BJRematchResponseMessage msg) {
    (viewController as CASGameResultSceneViewController).Rematched();
    CASMainGameScene.roomId = msg.RoomId;

    HNSceneManager.instance.PopScene(this);
  }

  public void OnBJOpponentDisconnectedMessage(
      BJOpponentDisconnectedMessage msg) {
    OpponentLeft();
  }

  public void OnBJErrorMessage(BJErrorMessage msg) {
    CASDebug.LogError("Received Error: " + msg.Error);
    if (msg.Error == BJError.INVALID_ROOM_ID) {
      CASDebug.LogError("Invalid room id: " + roomId);
    }
  }

  //Helpers
  private void SendRematchMessage(bool wantRematch) {
    var msg = new BJRematchRequestMessage();
    msg.PlayerId = player.id;
    msg.WantRematch = wantRematch;
    msg.RoomId = roomId;

    SocketsManager.instance.Send(msg);
  }

  public static CASGameResultScene Open() {
    if (instance == null) {
      Object prefab = WWWResourceManager.Instance().GetNGUIPrefab(
          "CasinoGui", "CASGameResultScene");

      var obj = Instantiate(prefab) as GameObject;
      instance = obj.GetComponent<CASGameResultScene>();
    }
    return instance;
  }

  /// <summary>
  /// players[0] is taken as the local player and players[1] as the opponent. opponentOutOfMoney
  /// feeds the opponentLeft parameter of LoadData, so both a departed opponent and one short of the
  /// buy-in bring up the opponent-left indicator.
  /// </summary>
  public void InitData(List<CASPlayer> players, long buyIn, bool opponentAlreadyLeft) {
    player = players[0];
    opponent = players[1];

    var viewController = this.viewController as CASGameResultSceneViewController;
    if (viewController) {
      bool playerOutOfMoney = player.totalChips < CASGameContext.tableInfo.BuyIn;
      bool opponentOutOfMoney = opponent.totalChips < CASGameContext.tableInfo.BuyIn;

      if (opponentAlreadyLeft || CASGameContext.opponentLeft) {
        opponentLeftToLobby = true;
        opponentOutOfMoney = true;
      }

      viewController.LoadData(player, opponent, playerOutOfMoney, opponentOutOfMoney);
    }
  }

  private void OpponentLeft() {
    opponentLeftToLobby = true;
    (viewController as CASGameResultSceneViewController).
        OpponentWantsRematch(false); 
  }

  private bool hasValidRoomId() {
    return roomId > 0;
  }
}
